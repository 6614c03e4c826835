// Stand-in for the client of Vhsys's API (no Vhsys server here): orders and counter sales, as PartnerStore keeps them.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Models
{
    /// <summary>A page of the account's orders.</summary>
    public class PedidoModels
    {
        public List<DataPedidoVhsysModels> Data { get; set; }
    }

    /// <summary>A page of the account's counter sales.</summary>
    public class VendaBalcaoModels
    {
        public List<DataVendaBalcaoModels> Data { get; set; }
    }

    /// <summary>A Vhsys order (kind "orders").</summary>
    public class DataPedidoVhsysModels
    {
        public long IdPedido { get; set; }
        public long IdCliente { get; set; }
        public DateTime DataPedido { get; set; }
        public string StatusPedido { get; set; }
        public string DescontoPedido { get; set; }
        public string ValorTotalProdutos { get; set; }
        public string ValorTotalNota { get; set; }
    }

    /// <summary>A Vhsys counter sale (kind "counter-sales"), with the fields of an order; the points engine reads it back from the sale's JSON.</summary>
    public class DataVendaBalcaoModels : DataPedidoVhsysModels
    {
    }
}
