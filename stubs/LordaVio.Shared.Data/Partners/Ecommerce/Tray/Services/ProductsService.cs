// Stand-in for the client of Tray's API (no Tray server here): reads the shop's products from PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class ProductsService
    {
        private const string Kind = "products";

        public ProductModels ProductFilter(ParameterModels parameter)
        {
            var products = TrayShop.Filter(TrayShop.List<ObjectProductModels>(parameter, Kind), parameter.Filters, p => p.Product);
            return new ProductModels { Paging = TrayShop.Paging(products, parameter.Page), Products = TrayShop.Page(products, parameter.Page) };
        }

        /// <summary>The product with that id; null when the shop has none.</summary>
        public ObjectProductModels ProductFilter(ParameterModels parameter, string code)
        {
            return TrayShop.List<ObjectProductModels>(parameter, Kind).FirstOrDefault(p => p.Product?.Id == code);
        }
    }
}
