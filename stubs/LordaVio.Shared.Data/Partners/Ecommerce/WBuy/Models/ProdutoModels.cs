// Stand-in for the client of WBuy's API (no WBuy server here): the product and price models.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models
{
    public class ProdutoModels
    {
        public List<DatumProdutoModels> Data { get; set; }
    }

    public class DatumProdutoModels
    {
        public string Id { get; set; }

        /// <summary>The product's code in the shop.</summary>
        public string Cod { get; set; }

        /// <summary>The product's stock items, each with its prices.</summary>
        public List<DatumPrecoProdutoModels> Estoque { get; set; }
    }

    public class PrecoProdutoModels
    {
        public List<DatumPrecoProdutoModels> Data { get; set; }
    }

    public class DatumPrecoProdutoModels
    {
        public string Valor { get; set; }

        [JsonProperty("valor_promo")]
        public string ValorPromo { get; set; }
    }
}
