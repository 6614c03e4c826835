/*
 * Records one detail entry of an award approval in the premioaprovardetalhe table. It links the
 * store, the award and the parent approval by id, with a message and a nullable Aprovado whose
 * null is a third state separate from false. It has no methods.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("premioaprovardetalhe", Schema = "public")]
    public class PremioAprovarDetalhePostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("AwardId")]
        public Guid PremioId { get; set; }
        [JsonProperty("AwardAproveId")]
        public Guid PremioAprovarId { get; set; }
        [JsonProperty("Message")]
        public string Mensagem { get; set; }
        [JsonProperty("Aproved")]
        public bool? Aprovado { get; set; }
    }
}
