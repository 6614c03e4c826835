/*
 * Links an award in a store to a promotion id and a coupon code with a value, mapped to
 * promocaovtex. The constructor marks each new instance active.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("promocaovtex", Schema = "public")]
    public class PromocaoVtexPostgreSql : BasePostgreSql
    {
        public PromocaoVtexPostgreSql()
        {
            this.Ativo = true;
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("AwardId")]
        public Guid PremioId { get; set; }
        /// <summary>
        /// PromocaoId is a free-form string, not a Guid like the other ids here.
        /// </summary>
        [JsonProperty("PromotionId")]
        public string PromocaoId { get; set; }
        [JsonProperty("Value")]
        public decimal Valor { get; set; }
        [JsonProperty("Code")]
        public string CodigoCupom { get; set; }
    }
}
