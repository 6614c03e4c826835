// Stand-in for the client of VTEX's API (no VTEX server here): reads the shop's products from PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class ProdutoService
    {
        private const string Kind = "products";

        /// <summary>The product configuracao.ProductId; null when the shop has none.</summary>
        public ProdutoObjetoModels Obter(ConfiguracaoModel configuracao)
        {
            return VtexShop.Find<ProdutoObjetoModels>(configuracao, Kind, p => p.Id == configuracao.ProductId);
        }

        /// <summary>The product configuracao.ProductId as the search gives it; null when the shop has none.</summary>
        public ProdutoObjetoPorModels ObterPor(ConfiguracaoModel configuracao)
        {
            var produto = Obter(configuracao);
            return produto == null ? null : new ProdutoObjetoPorModels { ProductId = produto.Id, ProductName = produto.Name };
        }
    }
}
