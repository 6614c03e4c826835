// Stand-in for the client of Irroba's API (no Irroba server here): the shop's products, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services
{
    public class ProductService
    {
        /// <summary>The product with that id, or null when the shop has none.</summary>
        public ProductObjModels ObterPorId(string token, string id)
        {
            var produtos = IrrobaApi.Listar<DatumProductObjModels>(token, "products").Where(p => p.ProductId.ToString() == id).ToList();
            return produtos.Any() ? new ProductObjModels { Data = produtos } : null;
        }
    }
}
