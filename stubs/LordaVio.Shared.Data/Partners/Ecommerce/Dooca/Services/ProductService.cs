// Stand-in for the client of Dooca's API (no Dooca server here): the products, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services
{
    public class ProductService
    {
        private const string Produtos = "products";

        /// <summary>One page of the products; active ("true"/"false") and ids (comma-separated) filter when given.</summary>
        public ProductModels ProductListarTodos(string token, int page, string active, string ids)
        {
            var lista = ids?.Split(',').Select(i => i.Trim()).ToList();
            var produtos = DoocaApi.Listar<DatumProductModels>(token, Produtos)
                .Where(p => active == null || p.Active.ToString().ToLowerInvariant() == active.ToLowerInvariant())
                .Where(p => lista == null || lista.Contains(p.Id.ToString()));

            return new ProductModels { Data = DoocaApi.Pagina(produtos, page) };
        }

        public DatumProductModels ProductListarPor(string token, string id)
            => DoocaApi.Listar<DatumProductModels>(token, Produtos).FirstOrDefault(p => p.Id.ToString() == id);
    }
}
