// Stand-in for the client of Magento's API (no Magento server here): the shop's orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services
{
    public class OrdersService
    {
        /// <summary>The orders created since createdAtStart, in that status (any when empty).</summary>
        public IQueryable<OrderModels> OrderAll(Token token, DateTime createdAtStart, string status)
            => MagentoApi.Listar<OrderModels>(token, "orders")
                .Where(o => o.CreatedAt >= createdAtStart && (string.IsNullOrEmpty(status) || o.Status == status))
                .AsQueryable();
    }
}
