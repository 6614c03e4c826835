// Stand-in for the client of Xtech's API (no Xtech server here): reads the shop's customers from PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services
{
    public class ClienteService
    {
        public IEnumerable<ClienteModels> ClienteListarTodos(string pathUrl, string apiKey, int page, int perPage)
        {
            return PartnerStore.Page(XtechShop.List<ClienteModels>(pathUrl, apiKey, "customers"), page, perPage);
        }
    }
}
