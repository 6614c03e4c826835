/*
 * Maps the logvendasparceiro table, holding one partner record per store with a code, status, raw
 * Objeto text and last registration and update dates. Its JSON keys are lowercase column-style
 * names rather than the English keys used elsewhere. The constructor starts the inherited Ativo at
 * true.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logvendasparceiro", Schema = "public")]
    public class LogVendasParceiro : BasePostgreSql
    {
        public LogVendasParceiro()
        {
            Ativo = true;
        }

        [JsonProperty("cadastrado")]
        public bool Cadastrado { get; set; }

        [JsonProperty("codigo")]
        public string Codigo { get; set; }

        [JsonProperty("membropaiid")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("objeto")]
        public string Objeto { get; set; }

        [JsonProperty("parceiro")]
        public Guid Parceiro { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// These dates are non-nullable, so an unset date serializes as DateTime.MinValue rather
        /// than null.
        /// </summary>
        [JsonProperty("ultimadataatualizacao")]
        public DateTime UltimaDataAtualizacao { get; set; }

        [JsonProperty("ultimadatacadastro")]
        public DateTime UltimaDataCadastro { get; set; }
    }
}
