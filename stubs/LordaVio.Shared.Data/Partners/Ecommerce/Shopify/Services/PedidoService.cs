// Stand-in for the client of Shopify's Admin API (no Shopify server here): the orders, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services
{
    public class PedidoService
    {
        public KeyValuePair<string, PedidosModels> Listar(ConfiguracaoModels configuracao)
            => ShopifyApi.Resposta(new PedidosModels { Orders = ShopifyApi.Listar<OrderPedidosModels>(configuracao, "orders") });
    }
}
