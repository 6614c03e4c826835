// Stand-in for the client of Vnda's API (no Vnda server here): an order of the shop.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models
{
    public class PedidoModels
    {
        public string Id { get; set; }

        public string ClientId { get; set; }

        public string Status { get; set; }

        public decimal Subtotal { get; set; }

        public decimal DiscountPrice { get; set; }

        public decimal ShippingPrice { get; set; }

        public decimal Total { get; set; }

        public DateTime ReceivedAt { get; set; }
    }
}
