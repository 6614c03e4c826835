// Stand-in for the client of Xtech's API (no Xtech server here): keeps the shop's products in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services
{
    public class ProdutoService
    {
        private const string Kind = "products";

        /// <summary>The product with that id; null when the shop has none.</summary>
        public ProductModels Produto(string pathUrl, string apiKey, long productId)
        {
            return XtechShop.List<ProductModels>(pathUrl, apiKey, Kind).FirstOrDefault(p => p.id == productId);
        }

        /// <summary>Changes the fields given in data (name, stock); null when the shop has no such product.</summary>
        public ProductXtechModels ProdutoUpdate(string pathUrl, string apiKey, string id, object data)
        {
            XtechShop.KnownKey(pathUrl, apiKey);
            var produto = XtechShop.List<ProductModels>(pathUrl, apiKey, Kind).FirstOrDefault(p => p.id.ToString() == id);
            if (produto == null)
                return null;

            var productId = produto.id;
            StandInJson.Apply(data, produto);
            produto.id = productId;
            return new ProductXtechModels { product = produto };
        }

        /// <summary>Sets the stock of the product given in data (its id and stock); false when the shop has no such product.</summary>
        public bool ProdutoUpdateStock(string pathUrl, string apiKey, object data)
        {
            XtechShop.KnownKey(pathUrl, apiKey);
            var estoque = StandInJson.As<ProductModels>(data);
            var produto = Produto(pathUrl, apiKey, estoque.id);
            if (produto == null)
                return false;

            produto.stock = estoque.stock;
            return true;
        }

        public IList<ProductListModels> ProdutoListarTodos(string pathUrl, string apiKey, int page, int perPage)
        {
            return PartnerStore.Page(XtechShop.List<ProductModels>(pathUrl, apiKey, Kind), page, perPage)
                .Select(p => new ProductListModels { product = p })
                .ToList();
        }
    }
}
