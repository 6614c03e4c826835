// Stand-in for the client of Omie's API (no Omie server here): a page of the account's sales orders kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Omie.Models
{
    public class VendaModels
    {
        public int Pagina { get; set; }
        public List<PedidoVendaOmieModels> PedidoVendaProduto { get; set; }
    }

    /// <summary>An Omie sales order, as PartnerStore keeps it (kind "orders").</summary>
    public class PedidoVendaOmieModels
    {
        public long CodigoPedido { get; set; }
        public long CodigoCliente { get; set; }
        public string Etapa { get; set; }
        public string ValorTotalPedido { get; set; }
    }
}
