/*
 * Declares the Tray contract. Every member except Coupon takes a ParameterModels parameter first,
 * with product, script, order, customer, coupon and auth operations built on it.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ITrayService
    {
        bool ValidApi(ParameterModels parameter);

        /// <summary>
        /// ProductFilter is overloaded. With a code string it returns ObjectProductModels, and
        /// without one it returns ProductModels.
        /// </summary>
        ObjectProductModels ProductFilter(ParameterModels parameter, string code);

        /// <summary>
        /// Coupon takes no ParameterModels, only an award Guid, a document, a store Guid and the
        /// member. It returns a string dictionary.
        /// </summary>
        IDictionary<string, string> Coupon(Guid awardId, string document, Guid storeId, MembroCliente member);

        /// <summary>
        /// ScriptUpdate returns nothing while ScriptAdd returns a string, so only adding hands a
        /// value back to the caller.
        /// </summary>
        void ScriptUpdate(ParameterModels parameter, AddScriptModels obj, string id);

        string ScriptAdd(ParameterModels parameter, AddScriptModels obj);

        ProductModels ProductFilter(ParameterModels parameter);

        OrderTrayViewModels OrderFilter(ParameterModels parameter);

        OrdersStatusModels OrderFilterStatus(ParameterModels parameter);

        /// <summary>
        /// CustomerTotal returns a long count-style value instead of a model.
        /// </summary>
        long CustomerTotal(ParameterModels parameter);

        CustomerModels CustomerFilter(ParameterModels parameter);

        /// <summary>
        /// token defaults to null, so callers may omit it.
        /// </summary>
        void CustomerAdd(ParameterModels parameter, CustomerAddModels data, string token = null);

        ObjectCustomerModels CustomerFilterId(ParameterModels parameter, string id);

        CouponModels CouponFilter(ParameterModels parameter);

        /// <summary>
        /// CouponAdd and both relation calls below return ResultMessageModels and address the
        /// coupon by a string couponId.
        /// </summary>
        ResultMessageModels CouponAdd(ParameterModels parameter, AddCouponModels obj);

        ObjectCouponModels CouponFilterById(ParameterModels parameter, string couponId);

        ResultMessageModels CouponAddRelationShipping(ParameterModels parameter, string couponId);

        ResultMessageModels CouponAddRelationProduct(ParameterModels parameter, string couponId, DiscountCouponProductModels obj);

        InfoModels AuthInfo(ParameterModels parameter);
    }
}
