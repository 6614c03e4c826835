// Stand-in for the client of TrayCorp's API (no TrayCorp server here): keeps the customers' current-account entries in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Entities;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services
{
    public class CurrentAccountService
    {
        private const string Kind = "credits";

        /// <summary>True only for a token PartnerStore knows.</summary>
        public bool ValidApi(ParameterFilterModels filter)
        {
            return PartnerStore.IsKnown(TrayCorpShop.Platform, TrayCorpShop.Key(filter));
        }

        /// <summary>Adds an entry to the account of the customer with that e-mail; throws when the shop has no such customer.</summary>
        public void CurrentAccountAdd(ParameterFilterModels filter, CurrentAccountAddModels obj, string email)
        {
            var key = TrayCorpShop.KnownKey(filter);
            var customer = Customer(filter, email);
            PartnerStore.Add(TrayCorpShop.Platform, key, Kind, new CurrentAccountEntry { Email = customer.Email, Entry = obj });
        }

        /// <summary>The balance of the customer with that e-mail; throws when the shop has no such customer.</summary>
        public CurrentAccountResultModels CurrentAccountFilter(ParameterFilterModels filter, string email)
        {
            var customer = Customer(filter, email);
            var balance = TrayCorpShop.List<CurrentAccountEntry>(filter, Kind)
                .Where(e => string.Equals(e.Email, customer.Email, StringComparison.OrdinalIgnoreCase))
                .Sum(e => string.Equals(e.Entry.tipoLancamento, "Debito", StringComparison.OrdinalIgnoreCase) ? -e.Entry.valor : e.Entry.valor);
            return new CurrentAccountResultModels { Value = balance };
        }

        private static CustomerModels Customer(ParameterFilterModels filter, string email)
        {
            var customer = TrayCorpShop.Customer(filter, email);
            if (customer == null)
                throw new KeyNotFoundException("TrayCorp: nenhum usuário com o e-mail " + email + ".");
            return customer;
        }
    }
}
