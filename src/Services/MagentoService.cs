/*
 * Exposes Magento store operations through IMagentoService by forwarding each call to one of four
 * injected services, grouped by area: products, orders, customers and coupons. Every method passes
 * its Token and arguments through unchanged and returns the inner service's result. Paging,
 * filtering and error behaviour therefore come from those inner services, not from this layer.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class MagentoService : IMagentoService
    {
        private readonly CouponsService _couponsService;
        private readonly CustomersService _customersService;
        private readonly OrdersService _ordersService;
        private readonly ProductsService _productsService;

        public MagentoService(CouponsService couponsService, CustomersService customersService, OrdersService ordersService, ProductsService productsService)
        {
            _couponsService = couponsService;
            _customersService = customersService;
            _ordersService = ordersService;
            _productsService = productsService;
        }

        /// <summary>
        /// API validity is checked only through the coupons service. No other service is consulted.
        /// </summary>
        public bool ValidApi(Token token)
        {
            return _couponsService.ValidApi(token);
        }

        #region Product

        public IQueryable<ProductModels> ProductAll(Token token)
        {
            return _productsService.ProductAll(token);
        }
        public ProductModels ProductGetInfo(Token token, string productId)
        {
            return _productsService.ProductGetInfo(token, productId);
        }
        public ProductModels ProductGetMidia(Token token, string productId)
        {
            return _productsService.ProductGetMidia(token, productId);
        }

        #endregion

        #region Order

        /// <summary>
        /// createdAtStart and status go straight to OrdersService.OrderAll, and this layer applies
        /// no defaults or checks to them.
        /// </summary>
        public IQueryable<OrderModels> OrderAll(Token token, DateTime createdAtStart, string status)
        {
            return _ordersService.OrderAll(token, createdAtStart, status);
        }

        #endregion

        #region Customer

        /// <summary>
        /// The min and max bounds are forwarded as given, so their meaning and any range checks
        /// belong to CustomersService.
        /// </summary>
        public IQueryable<CustomerModels> CustomerAll(Token token, long min, long max)
        {
            return _customersService.CustomerAll(token, min, max);
        }
        public CustomerModels CustomerGetAddress(Token token, string customerId)
        {
            return _customersService.CustomerGetAddress(token, customerId);
        }
        /// <summary>
        /// Callers that omit country get "BR" from the optional parameter default.
        /// </summary>
        public IQueryable<CountryModels> CustomerGetCountry(Token token, string country = "BR")
        {
            return _customersService.CustomerGetCountry(token, country);
        }

        #endregion

        #region Coupon

        /// <summary>
        /// Returns whatever success flag CouponsService.CouponCreate reports for obj.
        /// </summary>
        public bool CouponCreate(Token token, CouponModels obj)
        {
            return _couponsService.CouponCreate(token, obj);
        }

        #endregion
    }
}
