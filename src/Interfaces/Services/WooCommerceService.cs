/*
 * Declares the WooCommerce contract. Calls take a url or pathUrl with a consumer key and secret,
 * although parameter order varies between members. The listing calls default keyPermissions to
 * "read_write", perPage to 100 and offset to 0.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IWooCommerceService
    {
        /// <summary>
        /// consumerSecret comes before consumerKey here, while ValidApi takes consumerKey first.
        /// Both are strings, so swapping them still compiles.
        /// </summary>
        IList<CouponModels> CouponListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions = "read_write", int perPage = 100, int offset = 0);

        bool ValidApi(string pathUrl, string consumerKey, string consumerSecret);

        /// <summary>
        /// Coupon takes a domain together with storeIdApi and tokenApi rather than the consumer key
        /// pair. isCoupon defaults to true.
        /// </summary>
        Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string domain, string storeIdApi, string tokenApi, MembroCliente member, bool isCoupon = true);

        IList<CustomerModels> ClienteListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions = "read_write", int perPage = 100, int offset = 0);

        CouponDataModels CouponAdd(string url, string consumerSecret, string consumerKey, object data);

        IList<OrderModels> PedidoListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions = "read_write", int perPage = 100, int offset = 0);

        /// <summary>
        /// This overload inserts a status string and a DateTime between the url and the secret.
        /// </summary>
        IList<OrderModels> PedidoListarTodos(string url, string status, DateTime date, string consumerSecret, string consumerKey, string keyPermissions = "read_write", int perPage = 100, int offset = 0);

        /// <summary>
        /// CouponById puts the id before the secret and key and has no paging.
        /// </summary>
        CouponDataModels CouponById(string url, string id, string consumerSecret, string consumerKey);
    }
}
