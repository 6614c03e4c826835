/*
 * Maps the public.lojaintegragoesexternas table, linking one store (MembroPaiId, sent as StoreId)
 * to its identifiers in several external services, each kept as a string. MembroPaiId is a
 * non-nullable Guid, so it defaults to Guid.Empty when not set.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojaintegragoesexternas", Schema = "public")]
    public class LojaIntegragoesExternas : BasePostgreSql
    {
        [JsonProperty(PropertyName = "AgendorId")]
        public string AgendorId { get; set; }

        [JsonProperty(PropertyName = "StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty(PropertyName = "NiboId")]
        public string NiboId { get; set; }

        [JsonProperty(PropertyName = "VindiId")]
        public string VindiId { get; set; }

        /// <summary>
        /// Serialized under the exact key AgendorDDescription, which incoming and outgoing payloads
        /// must match.
        /// </summary>
        [JsonProperty(PropertyName = "AgendorDDescription")]
        public string AgendorDescricao { get; set; }

        [JsonProperty(PropertyName = "IuguId")]
        public string IuguId { get; set; }

        [JsonProperty(PropertyName = "ChatId")]
        public string ChatId { get; set; }
    }
}
