// Stand-in for the client of Yampi's API (no Yampi server here): a page of the shop's orders.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models
{
    public class PedidoModels
    {
        public List<PedidoModelsDatum> Data { get; set; }
    }

    public class PedidoModelsDatum
    {
        public string Number { get; set; }

        public string CustomerId { get; set; }

        public string Status { get; set; }

        public decimal ValueProducts { get; set; }

        public decimal ValueDiscount { get; set; }

        public decimal ValueShipment { get; set; }

        public decimal ValueTotal { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
