/*
 * Describes one charge in a payment history. Instances are not entities: they live in
 * HistoricoPagamentoPostgreSql.Assinaturas and are stored as JSON text in its Assinatura field.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    /// <summary>
    /// Does not inherit BasePostgreSql, so it has none of the base fields, and Id here is a string.
    /// </summary>
    public class ObjetoHistoricoPagamentoPostgreSql
    {
        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("PlanName")]
        public string NomePlano { get; set; }

        [JsonProperty("CreatedAt")]
        public DateTime DataCriacao { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Note")]
        public string Nota { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("Value")]
        public decimal Valor { get; set; }

        [JsonProperty("DueDate")]
        public DateTime DataVencimento { get; set; }

        [JsonProperty("Link")]
        public string Link { get; set; }
    }
}
