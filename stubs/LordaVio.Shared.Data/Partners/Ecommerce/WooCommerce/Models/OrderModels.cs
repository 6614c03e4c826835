// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the order model.
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models
{
    /// <summary>
    /// Order record read from JSON; Newtonsoft matches unattributed names such as id
    /// case-insensitively.
    /// </summary>
    public class OrderModels
    {
        public long Id { get; set; }

        public string Number { get; set; }

        [JsonProperty("order_key")]
        public string OrderKey { get; set; }

        [JsonProperty("customer_id")]
        public long CustomerId { get; set; }

        public string Status { get; set; }

        [JsonProperty("date_created")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("discount_total")]
        public string DiscountTotal { get; set; }

        [JsonProperty("shipping_total")]
        public string ShippingTotal { get; set; }

        public string Total { get; set; }

        [JsonProperty("payment_method_title")]
        public string PaymentMethodTitle { get; set; }
    }
}
