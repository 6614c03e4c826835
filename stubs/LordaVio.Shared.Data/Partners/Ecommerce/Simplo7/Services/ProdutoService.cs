// Stand-in for the client of Simplo7's API (no Simplo7 server here): the shop's products (stock entries), kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services
{
    public class ProdutoService
    {
        /// <summary>The product's stock entries (none when the shop has no such product).</summary>
        public ProdutoModels ProdutoPorId(string lojaId, string token, string produtoId)
            => new ProdutoModels
            {
                Resultado = new ResultProdutoModels
                {
                    ProdutoEstoque = Simplo7Api.Listar<ProdutoEstoqueModels>(lojaId, token, "products").Where(p => p.ProdutoId == produtoId).ToList()
                }
            };
    }
}
