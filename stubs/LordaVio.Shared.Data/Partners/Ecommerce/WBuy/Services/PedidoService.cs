// Stand-in for the client of WBuy's API (no WBuy server here): the orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    public class PedidoService
    {
        public PedidoModels PedidoListarTodos(string username, string password, int of, int to)
            => Listar(username, password, p => true, of, to);

        /// <summary>The orders in the given status (the status id).</summary>
        public PedidoModels PedidoListarTodos(string username, string password, string status, int of, int to)
            => Listar(username, password, p => p.Status?.Id == status, of, to);

        /// <summary>The orders in the given status placed between the two dates.</summary>
        public PedidoModels PedidoListarTodos(string username, string password, string status, DateTime startDate, DateTime endDate, int of, int to)
            => Listar(username, password, p => p.Status?.Id == status && p.Data >= startDate && p.Data <= endDate, of, to);

        private static PedidoModels Listar(string username, string password, Func<DatumPedidoModels, bool> filtro, int of, int to)
            => new PedidoModels { Data = WBuyApi.Pagina(WBuyApi.Listar<DatumPedidoModels>(username, password, "orders").Where(filtro), of, to) };
    }
}
