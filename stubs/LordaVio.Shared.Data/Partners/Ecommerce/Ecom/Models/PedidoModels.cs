// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): the shop's orders.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models
{
    public class PedidoModels
    {
        public List<ResultPedidoModels> Result { get; set; }
    }

    public class ResultPedidoModels
    {
        public string Id { get; set; }

        public long Number { get; set; }

        public string Status { get; set; }

        public AmountResultPedidoModels Amount { get; set; }
    }

    public class AmountResultPedidoModels
    {
        public decimal Subtotal { get; set; }

        public decimal Discount { get; set; }

        public decimal Freight { get; set; }

        public decimal Total { get; set; }
    }
}
