// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): reads the shop's products from PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class ProductService
    {
        private const string Kind = "products";

        /// <summary>The product with that id; null when the shop has none.</summary>
        public ProductModels ProductFind(string storeId, string token, string id)
        {
            return NuvemShopShop.List<ProductModels>(storeId, token, Kind).FirstOrDefault(p => p.Id.ToString() == id);
        }

        public IList<ProductModels> ProductAll(string storeId, string token, int page, int perPage)
        {
            return PartnerStore.Page(NuvemShopShop.List<ProductModels>(storeId, token, Kind), page, perPage);
        }
    }
}
