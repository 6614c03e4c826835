// Stand-in for the client of WBuy's API (no WBuy server here): the products and their prices, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    public class ProdutoService
    {
        private const string Produtos = "products";

        public ProdutoModels ProdutoObter(string username, string password, string code)
            => new ProdutoModels { Data = Buscar(username, password, code).ToList() };

        /// <summary>The prices of the product's stock items; null when no product has that code.</summary>
        public PrecoProdutoModels ProdutoObterPreco(string username, string password, string code)
        {
            var produto = Buscar(username, password, code).FirstOrDefault();
            return produto == null ? null : new PrecoProdutoModels { Data = produto.Estoque };
        }

        public ProdutoModels ProdutoListarTodos(string username, string password, int of, int to)
            => new ProdutoModels { Data = WBuyApi.Pagina(WBuyApi.Listar<DatumProdutoModels>(username, password, Produtos), of, to) };

        private static IEnumerable<DatumProdutoModels> Buscar(string username, string password, string code)
            => WBuyApi.Listar<DatumProdutoModels>(username, password, Produtos).Where(p => p.Cod == code);
    }
}
