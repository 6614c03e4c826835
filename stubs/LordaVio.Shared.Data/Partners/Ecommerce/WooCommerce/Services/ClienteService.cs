// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the customers, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Services
{
    public class ClienteService
    {
        public bool ValidApi(string pathUrl, string consumerKey, string consumerSecret) => WooCommerceApi.Conhecida(pathUrl, consumerKey, consumerSecret);

        public IList<CustomerModels> ClienteListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions, int perPage, int offset)
            => WooCommerceApi.Pagina(WooCommerceApi.Listar<CustomerModels>(url, consumerKey, consumerSecret, "customers"), perPage, offset);
    }
}
