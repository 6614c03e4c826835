/*
 * Logs an e-mail click by a document and e-mail for a store in public.logclickemail, with a type,
 * detail and running total.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logclickemail", Schema = "public")]
    public class LogClickEmailPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Stamps DataCadastro with Util.DataHoraBrasilia at construction and marks the entry
        /// active, so callers need not set either.
        /// </summary>
        public LogClickEmailPostgreSql()
        {
            DataCadastro = Util.DataHoraBrasilia;
            Ativo = true;
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Detail")]
        public string Detalhe { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }
    }
}
