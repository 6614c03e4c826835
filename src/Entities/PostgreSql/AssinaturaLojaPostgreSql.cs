/*
 * Holds one store subscription record as a plain JSON-mapped object with no table mapping.
 * LojaDadosFinanceiroPostgreSql stores subscriptions as JSON text in its Assinatura column and
 * parses that text back into a list of these.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class AssinaturaLojaPostgreSql
    {
        [JsonProperty("SubscriptionId")]
        public string AssinaturaId { get; set; }

        [JsonProperty("PlanId")]
        public string PlanoId { get; set; }

        [JsonProperty("Link")]
        public string Link { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("Date")]
        public DateTime Data { get; set; }

        [JsonProperty("InvoiceId")]
        public string FaturaId { get; set; }
    }
}
