// Stand-in for the client of Betalabs' API (no Betalabs server here): the pages of customers, orders and coupons.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models
{
    /// <summary>A page of the shop's customers (the records as registered; no caller reads their fields).</summary>
    public class ClienteBetalabsModels
    {
        public List<object> data { get; set; }
    }

    /// <summary>A page of the shop's orders (the records as registered; no caller reads their fields).</summary>
    public class PedidoBetalabsModels
    {
        public List<object> data { get; set; }
    }

    public class CupomBetalabsModels
    {
        public List<DataResultadoCupomModels> data { get; set; }
    }
}
