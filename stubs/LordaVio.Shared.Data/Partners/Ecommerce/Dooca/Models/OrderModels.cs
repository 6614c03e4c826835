// Stand-in for the client of Dooca's API (no Dooca server here): the order models.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models
{
    public class OrderModels
    {
        public List<DatumDoocaOrderViewModels> Data { get; set; }
    }

    public class DatumDoocaOrderViewModels
    {
        public long Id { get; set; }

        public CustomerDoocaOrderModels Customer { get; set; }

        public string Status { get; set; }

        [JsonProperty("payment_status")]
        public string PaymentStatus { get; set; }

        public PaymentDoocaOrderModels Payment { get; set; }

        public ShippingDoocaOrderModels Shipping { get; set; }

        public string Discount { get; set; }

        public string Total { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }
    }

    public class CustomerDoocaOrderModels
    {
        public long Id { get; set; }
    }

    public class PaymentDoocaOrderModels
    {
        public string Method { get; set; }
    }

    public class ShippingDoocaOrderModels
    {
        public string Price { get; set; }
    }
}
