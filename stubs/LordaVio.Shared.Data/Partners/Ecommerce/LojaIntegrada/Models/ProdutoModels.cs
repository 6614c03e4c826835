// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): product, image, price, stock and variation models.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class ProdutoModels
    {
        public List<ObjectProdutoModels> Objects { get; set; }
    }

    public class ProdutoDetalheModels
    {
        public List<ObjectProdutoModels> Objects { get; set; }
    }

    public class ObjectProdutoModels
    {
        public string Id { get; set; }

        public string Sku { get; set; }
    }

    public class ProdutoImagemModels
    {
        public List<ObjectProdutoImagemModels> Objects { get; set; }
    }

    public class ObjectProdutoImagemModels
    {
        public long Id { get; set; }

        public string ProdutoId { get; set; }

        public string Caminho { get; set; }
    }

    public class ProdutoPrecoModels
    {
        public List<ObjectProdutoPrecoModels> Objects { get; set; }
    }

    public class ObjectProdutoPrecoModels
    {
        public string ProdutoId { get; set; }

        public string Cheio { get; set; }

        public string Promocional { get; set; }
    }

    public class ProdutoEstoqueModels
    {
        public List<ObjectProdutoEstoqueModels> Objects { get; set; }
    }

    public class ObjectProdutoEstoqueModels
    {
        public string ProdutoId { get; set; }

        public int Quantidade { get; set; }
    }

    public class ObjectGradeVariacaoModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }

        [JsonProperty("resource_uri")]
        public string ResourceUri { get; set; }
    }
}
