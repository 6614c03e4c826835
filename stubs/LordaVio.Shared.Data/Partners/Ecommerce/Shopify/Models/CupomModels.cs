// Stand-in for the client of Shopify's Admin API (no Shopify server here): discount codes and the price rules behind them.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models
{
    public class CupomModels
    {
        [JsonProperty("discount_code")]
        public DiscountCodeCupomModels DiscountCode { get; set; }

        public object Errors { get; set; }
    }

    public class DiscountCodeCupomModels
    {
        public string Code { get; set; }

        [JsonProperty("price_rule_id")]
        public string PriceRuleId { get; set; }
    }

    public class RegrasDescontoModels
    {
        [JsonProperty("price_rule")]
        public RegraDescontoModels PriceRule { get; set; }
    }

    public class RegraDescontoModels
    {
        public long Id { get; set; }

        public string Title { get; set; }

        [JsonProperty("allocation_method")]
        public string AllocationMethod { get; set; }

        [JsonProperty("customer_selection")]
        public string CustomerSelection { get; set; }

        [JsonProperty("target_selection")]
        public string TargetSelection { get; set; }

        [JsonProperty("target_type")]
        public string TargetType { get; set; }

        public double Value { get; set; }

        [JsonProperty("value_type")]
        public string ValueType { get; set; }

        [JsonProperty("once_per_customer")]
        public bool OncePerCustomer { get; set; }

        [JsonProperty("usage_limit")]
        public string UsageLimit { get; set; }

        [JsonProperty("starts_at")]
        public DateTime StartsAt { get; set; }

        [JsonProperty("ends_at")]
        public DateTime EndsAt { get; set; }

        [JsonProperty("entitled_product_ids")]
        public List<long> Products { get; set; }
    }
}
