/*
 * Declares the TrayCorp contract. Every member except Coupon takes a ParameterFilterModels filter
 * first, and some add an email, an id string or a model.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ITrayCorpService
    {
        bool ValidApi(ParameterFilterModels filter);

        /// <summary>
        /// Coupon returns object, so callers must cast or inspect the result. Unlike
        /// ITrayService.Coupon, it takes no award Guid.
        /// </summary>
        object Coupon(string document, Guid storeId, MembroCliente member);

        IList<OrdersModels> OrderFilter(ParameterFilterModels filter);

        IList<OrdersSituationsModels> OrderFilterSituations(ParameterFilterModels filter);

        IList<CustomerModels> CustomerFilter(ParameterFilterModels filter);

        CurrentAccountResultModels CurrentAccountFilter(ParameterFilterModels filter, string email);

        /// <summary>
        /// CurrentAccountAdd returns nothing. Like CurrentAccountFilter, it passes the email
        /// outside the filter.
        /// </summary>
        void CurrentAccountAdd(ParameterFilterModels filter, CurrentAccountAddModels obj, string email);

        OrdersModels OrderFilterId(ParameterFilterModels filter, string id);

        /// <summary>
        /// CustomerAdd returns a long instead of a model.
        /// </summary>
        long CustomerAdd(ParameterFilterModels filter, CustomerModels customer);
    }
}
