// Stand-in for the client of Shopify's Admin API (no Shopify server here): the customers, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services
{
    public class ClienteService
    {
        public KeyValuePair<string, ClientesModels> Listar(ConfiguracaoModels configuracao)
            => ShopifyApi.Resposta(new ClientesModels { Customers = ShopifyApi.Listar<ClienteModels>(configuracao, "customers") });
    }
}
