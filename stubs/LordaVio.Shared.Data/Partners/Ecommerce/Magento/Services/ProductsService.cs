// Stand-in for the client of Magento's API (no Magento server here): the shop's products, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services
{
    public class ProductsService
    {
        public IQueryable<ProductModels> ProductAll(Token token) => MagentoApi.Listar<ProductModels>(token, "products").AsQueryable();

        /// <summary>The product with that id, or null when the shop has none.</summary>
        public ProductModels ProductGetInfo(Token token, string productId) => ProductAll(token).FirstOrDefault(p => p.ProductId == productId);

        /// <summary>The product with that id, as its media call answers (the same record here).</summary>
        public ProductModels ProductGetMidia(Token token, string productId) => ProductGetInfo(token, productId);
    }
}
