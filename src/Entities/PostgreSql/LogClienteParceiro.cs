/*
 * Logs a store's customer sync with a partner in public.logclienteparceiro, including a registered
 * flag, a code, the raw object, and the last update and registration dates.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logclienteparceiro", Schema = "public")]
    public class LogClienteParceiro : BasePostgreSql
    {
        /// <summary>
        /// New entries start active.
        /// </summary>
        public LogClienteParceiro()
        {
            Ativo = true;
        }

        [JsonProperty("Registered")]
        public bool Cadastrado { get; set; }

        [JsonProperty("Code")]
        public int Codigo { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Object")]
        public string Objeto { get; set; }

        [JsonProperty("Partner")]
        public Guid Parceiro { get; set; }

        [JsonProperty("LastUpdateDate")]
        public DateTime UltimaDataAtualizacao { get; set; }

        [JsonProperty("LastRegistrationDate")]
        public DateTime UltimaDataCadastro { get; set; }
    }
}
