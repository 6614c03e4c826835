// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): the shop's orders as kept in PartnerStore.
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class OrderModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>open, closed or cancelled.</summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>pending, authorized, paid, refunded, voided...</summary>
        [JsonProperty("payment_status")]
        public string PaymentStatus { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("subtotal")]
        public decimal Subtotal { get; set; }

        [JsonProperty("discount")]
        public decimal Discount { get; set; }

        [JsonProperty("shipping_cost_owner")]
        public decimal ShippingCostOwner { get; set; }

        [JsonProperty("total")]
        public decimal Total { get; set; }

        [JsonProperty("customer")]
        public OrderCustomerModels Customer { get; set; }

        [JsonProperty("payment_details")]
        public OrderPaymentDetailsModels PaymentDetails { get; set; }
    }

    public class OrderCustomerModels
    {
        [JsonProperty("identification")]
        public string Identification { get; set; }
    }

    public class OrderPaymentDetailsModels
    {
        /// <summary>boleto, credit_card, debit_card...</summary>
        [JsonProperty("method")]
        public string Method { get; set; }
    }
}
