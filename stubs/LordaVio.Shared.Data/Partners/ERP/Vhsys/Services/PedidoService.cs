// Stand-in for the client of Vhsys's API (no Vhsys server here): lists the orders and counter sales kept in PartnerStore.
using System;
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Services
{
    public class PedidoService
    {
        public PedidoModels ListarTodos(string date, string status, string token, string secret, int limit, int offset)
        {
            return new PedidoModels
            {
                Data = VhsysStore.Listar<DataPedidoVhsysModels>(token, secret, "orders", x => Filtro(x, date, status), limit, offset)
            };
        }

        public VendaBalcaoModels VendaBalcao(string date, string status, string token, string secret, int limit, int offset)
        {
            return new VendaBalcaoModels
            {
                Data = VhsysStore.Listar<DataVendaBalcaoModels>(token, secret, "counter-sales", x => Filtro(x, date, status), limit, offset)
            };
        }

        /// <summary>Dated on or after the date, with the status (any when none is given).</summary>
        private static bool Filtro(DataPedidoVhsysModels pedido, string date, string status)
        {
            return VhsysStore.Desde(date, pedido.DataPedido)
                && (string.IsNullOrWhiteSpace(status) || string.Equals(pedido.StatusPedido, status, StringComparison.OrdinalIgnoreCase));
        }
    }
}
