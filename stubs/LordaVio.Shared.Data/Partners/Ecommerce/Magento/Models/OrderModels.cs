// Stand-in for the client of Magento's API (no Magento server here): an order of the shop (Magento sends its values as text).
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models
{
    public class OrderModels
    {
        public string OrderId { get; set; }

        public string IncrementId { get; set; }

        public string CustomerId { get; set; }

        public string Status { get; set; }

        public string State { get; set; }

        public string DiscountAmount { get; set; }

        public string ShippingAmount { get; set; }

        public string Subtotal { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
