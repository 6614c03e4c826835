/*
 * Declares Magento partner calls, each authenticated by a Token: API validation, product, order
 * and customer queries returned as IQueryable, address and country lookups, and coupon creation
 * that reports success as a bool.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMagentoService
    {
        bool ValidApi(Token token);

        IQueryable<ProductModels> ProductAll(Token token);

        ProductModels ProductGetInfo(Token token, string productId);

        ProductModels ProductGetMidia(Token token, string productId);

        IQueryable<OrderModels> OrderAll(Token token, DateTime createdAtStart, string status);

        /// <summary>
        /// Customers are selected by a long min and max pair rather than by limit and offset.
        /// </summary>
        IQueryable<CustomerModels> CustomerAll(Token token, long min, long max);

        CustomerModels CustomerGetAddress(Token token, string customerId);

        /// <summary>
        /// country defaults to "BR".
        /// </summary>
        IQueryable<CountryModels> CustomerGetCountry(Token token, string country = "BR");

        bool CouponCreate(Token token, CouponModels obj);
    }
}
