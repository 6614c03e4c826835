// Stand-in for the client of CartPanda's API (no CartPanda server here): the shop's orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Services
{
    public class PedidoService
    {
        /// <summary>One page of the orders in the given fulfillment status (any when empty) created up to createdAtMax.</summary>
        public PedidoModels Listar(string subdominio, string token, int page, string status, DateTime createdAtMax)
        {
            var pedidos = CartPandaApi.Listar<OrderPedidoModels>(subdominio, token, "orders")
                .Where(p => string.IsNullOrEmpty(status) || p.FulfillmentStatus == status)
                .Where(p => p.CreatedAt <= createdAtMax);

            return new PedidoModels { Orders = PartnerStore.Page(pedidos, page, CartPandaApi.TamanhoPagina) };
        }
    }
}
