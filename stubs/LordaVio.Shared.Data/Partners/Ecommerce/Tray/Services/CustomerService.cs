// Stand-in for the client of Tray's API (no Tray server here): keeps the shop's customers in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class CustomerService
    {
        private const string Kind = "customers";

        /// <summary>How many customers match the request's filters.</summary>
        public long CustomerTotal(ParameterModels parameter)
        {
            return Filtered(parameter).Count;
        }

        public CustomerModels CustomerFilter(ParameterModels parameter)
        {
            var customers = Filtered(parameter);
            return new CustomerModels { Paging = TrayShop.Paging(customers, parameter.Page), Customers = TrayShop.Page(customers, parameter.Page) };
        }

        public ObjectCustomerModels CustomerFilterId(ParameterModels parameter, string id)
        {
            return TrayShop.List<ObjectCustomerModels>(parameter, Kind).FirstOrDefault(c => c.Customer?.Id == id);
        }

        /// <summary>Adds the customer, with a new id (the token is the caller's access token: the shop is known by its parameter).</summary>
        public void CustomerAdd(ParameterModels parameter, CustomerAddModels data, string token)
        {
            var key = TrayShop.KnownKey(parameter);
            data.Customer.Id = PartnerStore.NextId().ToString();
            PartnerStore.Add(TrayShop.Platform, key, Kind, new ObjectCustomerModels { Customer = data.Customer });
        }

        private List<ObjectCustomerModels> Filtered(ParameterModels parameter)
        {
            return TrayShop.Filter(TrayShop.List<ObjectCustomerModels>(parameter, Kind), parameter.Filters, c => c.Customer);
        }
    }
}
