// Stand-in for the client of Simplo7's API (no Simplo7 server here): a product of the shop and its stock entries.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models
{
    public class ProdutoModels
    {
        public ResultProdutoModels Resultado { get; set; }
    }

    public class ResultProdutoModels
    {
        public List<ProdutoEstoqueModels> ProdutoEstoque { get; set; }
    }

    public class ProdutoEstoqueModels
    {
        public string ProdutoId { get; set; }

        public decimal ValorVenda { get; set; }

        public decimal ValorPromocao { get; set; }
    }
}
