// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): keeps the shop's customers in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class CustomerService
    {
        private const string Kind = "customers";

        /// <summary>One page of the customers created since the date.</summary>
        public IList<CustomerModels> CustomerAll(string storeId, string token, DateTime date, int page, int perPage)
        {
            return CustomerAllBy(storeId, token, date, page, perPage);
        }

        /// <summary>One page of the customers created since the date (all of them when there is no date).</summary>
        public IList<CustomerModels> CustomerAllBy(string storeId, string token, DateTime? date, int page, int perPage)
        {
            var customers = NuvemShopShop.List<CustomerModels>(storeId, token, Kind).Where(c => date == null || c.CreatedAt >= date);
            return PartnerStore.Page(customers, page, perPage);
        }

        /// <summary>The customer with that id; null when the shop has none.</summary>
        public CustomerUpdateModels CustomerFind(string storeId, string token, string id)
        {
            return Answer(Find(storeId, token, id));
        }

        public CustomerUpdateModels CustomerCreate(string storeId, string token, CustomerSendModels model)
        {
            var customer = PartnerStore.Add(NuvemShopShop.Platform, NuvemShopShop.KnownKey(storeId, token), Kind, new CustomerModels
            {
                Id = PartnerStore.NextId(),
                Name = model.Name,
                Email = model.Email,
                Identification = model.Identification,
                Phone = model.Phone,
                CreatedAt = DateTime.Now
            });
            return Answer(customer);
        }

        /// <summary>Sets the customer's CPF/CNPJ and the extra fields (by their API names, e.g. "billing_phone"); null when the shop has no such customer.</summary>
        public CustomerUpdateModels CustomerUpdate(string storeId, string token, string id, string identification, IDictionary<string, string> extra)
        {
            NuvemShopShop.KnownKey(storeId, token);
            var customer = Find(storeId, token, id);
            if (customer == null)
                return null;

            customer.Identification = identification;
            if (extra != null)
                StandInJson.Apply(extra, customer);
            return Answer(customer);
        }

        private static CustomerModels Find(string storeId, string token, string id)
        {
            return NuvemShopShop.List<CustomerModels>(storeId, token, Kind).FirstOrDefault(c => c.Id.ToString() == id);
        }

        private static CustomerUpdateModels Answer(CustomerModels customer)
        {
            return customer == null ? null : new CustomerUpdateModels
            {
                Id = customer.Id,
                Name = customer.Name,
                Email = customer.Email,
                Identification = customer.Identification,
                Phone = customer.Phone
            };
        }
    }
}
