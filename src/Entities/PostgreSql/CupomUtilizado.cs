/*
 * Records one use of a coupon, tied to a document, a store and an award, along with its value,
 * type, use flag, and registration and use timestamps.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class CupomUtilizado : BasePostgreSql
    {
        [JsonProperty("Code")]
        public string Codigo { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        /// <summary>
        /// Exchanged in JSON as StoreId, so payloads must use that name, not MembroPaiId.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("AwardId")]
        public Guid PremioId { get; set; }

        [JsonProperty("Value")]
        public decimal Valor { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Used")]
        public bool Utilizado { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("RegistrationDate")]
        public DateTime DataCriacao { get; set; }

        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue until something assigns it.
        /// </summary>
        [JsonProperty("UseDate")]
        public DateTime DataUtilizacao { get; set; }
    }
}
