/*
 * Maps a points-engine credit entry to public.motordepontocredito. It records the store, partner
 * and member document the entry concerns, the credit and points amounts, a note, and flags for
 * whether it was credited or reversed. Chave is a text key that MotorDePontoDetalhePostgreSql also
 * carries.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("motordepontocredito", Schema = "public")]
    public class MotorDePontoCreditoPostgreSql : BasePostgreSql
    {
        [JsonProperty("Partner")]
        public Guid Parceiro { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        /// <summary>
        /// Credito and Pontos are decimal, so fractional amounts are held exactly in base 10.
        /// </summary>
        [JsonProperty("Credit")]
        public decimal Credito { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Reversed")]
        public bool Estornado { get; set; }

        [JsonProperty("Note")]
        public string Observacao { get; set; }

        [JsonProperty("Credited")]
        public bool Creditado { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }
    }
}
