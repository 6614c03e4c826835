/*
 * Represents an award approval for a customer document in a store, mapped to premioaprovar. It
 * holds the points involved, the award's point cost, the partner, a self-referencing approval id
 * and an optional points balance, and it has no methods.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("premioaprovar", Schema = "public")]
    public class PremioAprovarPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("AwardId")]
        public Guid PremioId { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        /// <summary>
        /// Both flags are nullable, so null is a separate state from false and checks must test
        /// HasValue instead of treating them as plain bools.
        /// </summary>
        [JsonProperty("Approved")]
        public bool? Aprovado { get; set; }
        [JsonProperty("PreApproved")]
        public bool? PreAprovado { get; set; }
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }
        [JsonProperty("AwardPoints")]
        public decimal PontosPremio { get; set; }
        [JsonProperty("PartnerId")]
        public Guid ParceiroId { get; set; }
        [JsonProperty("AwardAproveId")]
        public Guid PremioAprovarId { get; set; }
        /// <summary>
        /// Nullable, unlike Pontos, so a missing balance stays null and does not turn into zero.
        /// </summary>
        [JsonProperty("PointsBalance")]
        public decimal? SaldoDePontos { get; set; }
    }
}
