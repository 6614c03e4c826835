/*
 * An external coupon for a parent member with its code, Documento, value and type, stored in
 * public.cupomexterno. Resgatado, Reservado, CadastrouGanhou and PresenteDeAniversario start
 * false. PremioId is nullable, so a coupon need not reference a Premio.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("cupomexterno", Schema = "public")]
    public class CupomExternoPostgreSql : BasePostgreSql
    {
        [JsonProperty("Code")]
        public string Codigo { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("AwardId")]
        public Guid? PremioId { get; set; }
        [JsonProperty("Value")]
        public decimal Valor { get; set; }
        [JsonProperty("Type")]
        public string Tipo { get; set; }
        [JsonProperty("Redeemed")]
        public bool Resgatado { get; set; }
        [JsonProperty("Reserved")]
        public bool Reservado { get; set; }
        [JsonProperty("RegisteredWon")]
        public bool CadastrouGanhou { get; set; }
        [JsonProperty("BirthdayGift")]
        public bool PresenteDeAniversario { get; set; }
    }
}
