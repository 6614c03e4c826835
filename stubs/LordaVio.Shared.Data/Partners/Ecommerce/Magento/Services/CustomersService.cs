// Stand-in for the client of Magento's API (no Magento server here): the shop's customers and countries, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services
{
    public class CustomersService
    {
        private const string Clientes = "customers";

        /// <summary>The customers whose id is between min and max.</summary>
        public IQueryable<CustomerModels> CustomerAll(Token token, long min, long max)
            => MagentoApi.Listar<CustomerModels>(token, Clientes).Where(c => c.CustomerId >= min && c.CustomerId <= max).AsQueryable();

        /// <summary>The customer with that id, or null when the shop has none.</summary>
        public CustomerModels CustomerGetAddress(Token token, string customerId)
            => MagentoApi.Listar<CustomerModels>(token, Clientes).FirstOrDefault(c => c.CustomerId.ToString() == customerId);

        public IQueryable<CountryModels> CustomerGetCountry(Token token, string country)
            => MagentoApi.Listar<CountryModels>(token, "countries").Where(c => c.CountryId == country).AsQueryable();
    }
}
