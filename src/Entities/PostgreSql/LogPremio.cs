/*
 * Maps the public.logpremio table, with English JSON names that differ from the C# names, so
 * payloads use keys such as Note, SecretKey and StoreKey instead of Descricao, ChaveDeSeguranca
 * and LojaId. LojaId and MembroPaiId are nullable Guids, while AplicativoId is a plain int that
 * defaults to 0.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logpremio", Schema = "public")]
    public class LogPremio : BasePostgreSql
    {
        [JsonProperty(PropertyName = "Note")]
        public string Descricao { get; set; }

        [JsonProperty(PropertyName = "SecretKey")]
        public string ChaveDeSeguranca { get; set; }

        [JsonProperty(PropertyName = "StoreKey")]
        public Guid? LojaId { get; set; }

        [JsonProperty(PropertyName = "Language")]
        public string Linguagem { get; set; }

        [JsonProperty(PropertyName = "RequestPath")]
        public string Requisicao { get; set; }

        [JsonProperty(PropertyName = "Username")]
        public string Usuario { get; set; }

        [JsonProperty(PropertyName = "Password")]
        public string Senha { get; set; }



        [JsonProperty(PropertyName = "AppId")]
        public int AplicativoId { get; set; }

        /// <summary>
        /// Serialized as StoreId, the same JSON name other entities use for MembroPaiId, while
        /// LojaId goes out as StoreKey.
        /// </summary>
        [JsonProperty(PropertyName = "StoreId")]
        public Guid? MembroPaiId { get; set; }

        [JsonProperty(PropertyName = "Filter")]
        public string Filtro { get; set; }
    }
}
