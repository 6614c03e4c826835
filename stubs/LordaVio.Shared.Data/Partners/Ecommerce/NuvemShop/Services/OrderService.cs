// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): reads the shop's orders from PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class OrderService
    {
        public IList<OrderModels> OrderAll(string storeId, string token, int page, int perPage)
        {
            return Orders(storeId, token, null, null, null, page, perPage);
        }

        /// <summary>One page of the orders created since the date.</summary>
        public IList<OrderModels> OrderAll(string storeId, string token, DateTime date, int page, int perPage)
        {
            return Orders(storeId, token, date, null, null, page, perPage);
        }

        /// <summary>One page of the orders created since the date with that payment status.</summary>
        public IList<OrderModels> OrderAll(string storeId, string token, DateTime date, string paymentStatus, int page, int perPage)
        {
            return Orders(storeId, token, date, null, paymentStatus, page, perPage);
        }

        /// <summary>One page of the orders created between the dates with that payment status.</summary>
        public IList<OrderModels> OrderAll(string storeId, string token, DateTime startDate, DateTime endDate, string paymentStatus, int page, int perPage)
        {
            return Orders(storeId, token, startDate, endDate, paymentStatus, page, perPage);
        }

        private static IList<OrderModels> Orders(string storeId, string token, DateTime? start, DateTime? end, string paymentStatus, int page, int perPage)
        {
            var orders = NuvemShopShop.List<OrderModels>(storeId, token, "orders")
                .Where(o => (start == null || o.CreatedAt >= start)
                         && (end == null || o.CreatedAt <= end)
                         && (string.IsNullOrWhiteSpace(paymentStatus) || o.PaymentStatus == paymentStatus));
            return PartnerStore.Page(orders, page, perPage);
        }
    }
}
