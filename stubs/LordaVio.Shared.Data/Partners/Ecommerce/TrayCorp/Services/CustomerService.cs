// Stand-in for the client of TrayCorp's API (no TrayCorp server here): keeps the shop's customers in PartnerStore.
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services
{
    public class CustomerService
    {
        private const string Kind = "customers";

        public IList<CustomerModels> CustomerFilter(ParameterFilterModels filter)
        {
            return TrayCorpShop.Page(TrayCorpShop.List<CustomerModels>(filter, Kind), filter, c => c.DataCriacao);
        }

        /// <summary>Adds the customer; returns its new id.</summary>
        public long CustomerAdd(ParameterFilterModels filter, CustomerModels customer)
        {
            var key = TrayCorpShop.KnownKey(filter);
            customer.UsuarioId = PartnerStore.NextId();
            customer.DataCriacao = DateTime.Now;
            PartnerStore.Add(TrayCorpShop.Platform, key, Kind, customer);
            return customer.UsuarioId;
        }
    }
}
