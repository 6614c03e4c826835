// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): products, images, prices, stock and variations, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class ProdutoService
    {
        private const string Produtos = "products";
        private const string Imagens = "productimages";
        private const string Precos = "productprices";
        private const string Estoques = "productstock";

        public ProdutoModels ProdutoListarTodos(string apiKey, int limit, int offset)
            => new ProdutoModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectProdutoModels>(apiKey, Produtos), limit, offset) };

        public ProdutoModels ProdutoListarTodosPor(string apiKey, string sku)
            => new ProdutoModels { Objects = LojaIntegradaApi.Listar<ObjectProdutoModels>(apiKey, Produtos).Where(p => p.Sku == sku).ToList() };

        public ObjectProdutoModels ProdutoListarTodos(string apiKey, string produtoId)
            => LojaIntegradaApi.Listar<ObjectProdutoModels>(apiKey, Produtos).FirstOrDefault(p => p.Id == produtoId);

        public ProdutoDetalheModels ProdutoPorSku(string apiKey, string sku)
            => new ProdutoDetalheModels { Objects = ProdutoListarTodosPor(apiKey, sku).Objects };

        public ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, int limit, int offset)
            => new ProdutoImagemModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectProdutoImagemModels>(apiKey, Imagens), limit, offset) };

        public ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, long code)
            => new ProdutoImagemModels { Objects = LojaIntegradaApi.Listar<ObjectProdutoImagemModels>(apiKey, Imagens).Where(i => i.ProdutoId == code.ToString()).ToList() };

        public ProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, int limit, int offset)
            => new ProdutoPrecoModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectProdutoPrecoModels>(apiKey, Precos), limit, offset) };

        public ObjectProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, string id)
            => LojaIntegradaApi.Listar<ObjectProdutoPrecoModels>(apiKey, Precos).FirstOrDefault(p => p.ProdutoId == id);

        public ObjectProdutoEstoqueModels ProdutoListarPrecoProdutoEstoque(string apiKey, string id)
            => LojaIntegradaApi.Listar<ObjectProdutoEstoqueModels>(apiKey, Estoques).FirstOrDefault(e => e.ProdutoId == id);

        public ObjectGradeVariacaoModels ProdutoListarVariacao(string apiKey, string urlMarcaVariacao)
            => LojaIntegradaApi.Listar<ObjectGradeVariacaoModels>(apiKey, "variations").FirstOrDefault(v => v.ResourceUri == urlMarcaVariacao);

        public ProdutoEstoqueModels ProdutoListarEstoqueProduto(string apiKey, int limit, int offset)
            => new ProdutoEstoqueModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectProdutoEstoqueModels>(apiKey, Estoques), limit, offset) };
    }
}
