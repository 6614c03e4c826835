// Stand-in for the client of CartPanda's API (no CartPanda server here): a page of the shop's orders.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models
{
    public class PedidoModels
    {
        public List<OrderPedidoModels> Orders { get; set; }
    }

    public class OrderPedidoModels
    {
        public string Id { get; set; }

        public CustomerOrderPedidoModels Customer { get; set; }

        public string FulfillmentStatus { get; set; }

        public string TotalDiscounts { get; set; }

        public string TotalTax { get; set; }

        public string SubtotalPrice { get; set; }

        public string TotalPrice { get; set; }

        public DateTime CreatedAt { get; set; }
    }

    public class CustomerOrderPedidoModels
    {
        public string Id { get; set; }
    }
}
