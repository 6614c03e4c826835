/*
 * Declares the NuvemShop client contract, grouped into scripts, products, orders, customers,
 * coupons and auth. Most members take a storeId and token string pair first and return model types
 * from the NuvemShop Models namespace. AuthAuthorize instead takes a code with clientId and
 * clientSecret.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface INuvemShopService
    {
        bool ValidApi(string storeId, string token);

        /// <summary>
        /// Coupon takes a Guid storeId plus separate storeIdApi and tokenApi strings, and isCoupon
        /// is true when omitted. It returns a string-to-string dictionary rather than a model.
        /// </summary>
        Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string storeIdApi, string tokenApi, MembroCliente member, bool isCoupon = true);

        //scripts
        List<ScriptsModels> ScriptAll(string storeId, string token, object data);

        /// <summary>
        /// The script create and update calls accept untyped object data, so the payload shape is
        /// not checked at compile time. Delete takes only the id.
        /// </summary>
        ScriptsModels ScriptCreate(string storeId, string token, object data);

        ScriptsModels ScriptUpdate(string storeId, string token, string id, object data);

        ScriptsModels ScriptDelete(string storeId, string token, string id);

        //product
        IList<ProductModels> ProductAll(string storeId, string token, int page = 1, int perPage = 200);

        /// <summary>
        /// This looks up one product by a string id, with no paging.
        /// </summary>
        ProductModels ProductFind(string storeId, string token, string id);

        //orders
        IList<OrderModels> OrderAll(string storeId, string token, int page = 1, int perPage = 30);

        /// <summary>
        /// OrderAll has four overloads. Those taking a DateTime and a string paymentStatus differ
        /// in argument order. All of them default to page 1 with 30 per page, lower than the 200
        /// default used by the product, customer and coupon listings.
        /// </summary>
        IList<OrderModels> OrderAll(string storeId, string token, DateTime date, string paymentStatus, int page = 1, int perPage = 30);

        IList<OrderModels> OrderAll(string storeId, string token, DateTime date, int page = 1, int perPage = 30);

        IList<OrderModels> OrderAll(string storeId, string token, DateTime startDate, DateTime endDate, string paymentStatus, int page = 1, int perPage = 30);

        //customer
        IList<CustomerModels> CustomerAll(string storeId, string token, DateTime date, int page = 1, int perPage = 200);

        /// <summary>
        /// Unlike CustomerAll, the date here is a nullable DateTime, so callers may pass null.
        /// </summary>
        IList<CustomerModels> CustomerAllBy(string storeId, string token, DateTime? date, int page = 1, int perPage = 200);

        CustomerUpdateModels CustomerFind(string storeId, string token, string id);

        CustomerUpdateModels CustomerCreate(string storeId, string token, CustomerSendModels model);

        /// <summary>
        /// extra defaults to null. The identification string travels separately from the customer
        /// id.
        /// </summary>
        CustomerUpdateModels CustomerUpdate(string storeId, string token, string id, string identification, IDictionary<string,string> extra = null);

        //coupon
        IList<CouponModels> CouponAll(string storeId, string token, int page = 1, int perPage = 200);

        CouponModels BuscarCupom(string storeId, string token, string cupomId);

        /// <summary>
        /// Coupon creation also takes untyped object data.
        /// </summary>
        CouponModels CouponCreate(string storeId, string token, object data);

        //auth
        AuthorizeModels AuthAuthorize(string code, string clientId, string clientSecret);

        StoreModels AuthStore(string storeId, string token);
    }
}
