// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the orders, kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Services
{
    public class PedidoService
    {
        private const string Pedidos = "orders";

        public IList<OrderModels> PedidoListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions, int perPage, int offset)
            => WooCommerceApi.Pagina(WooCommerceApi.Listar<OrderModels>(url, consumerKey, consumerSecret, Pedidos), perPage, offset);

        /// <summary>The orders in the given status created since the given date.</summary>
        public IList<OrderModels> PedidoListarTodos(string url, string status, DateTime date, string consumerSecret, string consumerKey, string keyPermissions, int perPage, int offset)
        {
            var pedidos = WooCommerceApi.Listar<OrderModels>(url, consumerKey, consumerSecret, Pedidos).Where(o => o.Status == status && o.DateCreated >= date);
            return WooCommerceApi.Pagina(pedidos, perPage, offset);
        }
    }
}
