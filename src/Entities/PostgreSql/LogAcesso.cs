/*
 * Describes one access log row, mapped to the logacesso table in the public schema. Each property
 * is serialized under an English JSON name, for example ChaveDeSeguranca as SecretKey. It records
 * the request path, language, user credentials, application and store identifiers for one access.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logacesso", Schema = "public")]
    public class LogAcesso : BasePostgreSql
    {
        [JsonProperty("Note")]
        public string Descricao { get; set; }
        [JsonProperty("SecretKey")]
        public string ChaveDeSeguranca { get; set; }
        /// <summary>
        /// LojaId and MembroPaiId are nullable, so they serialize as null when not set.
        /// AplicativoId is a plain int and defaults to 0.
        /// </summary>
        [JsonProperty("StoreKey")]
        public Guid? LojaId { get; set; }
        [JsonProperty("Language")]
        public string Linguagem { get; set; }
        [JsonProperty("RequestPath")]
        public string Requisicao { get; set; }
        [JsonProperty("Username")]
        public string Usuario { get; set; }
        [JsonProperty("Password")]
        public string Senha { get; set; }
        [JsonProperty("AppId")]
        public int AplicativoId { get; set; }
        [JsonProperty("StoreId")]
        public Guid? MembroPaiId { get; set; }
    }
}
