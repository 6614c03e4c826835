// Stand-in for the client of Vindi's API (no Vindi server here): products, as PartnerStore keeps them (kind "products").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The product to add.</summary>
    public class ProdutoAddVindiModel
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public PricingSchemaProdutoVindiModel PricingSchema { get; set; }
    }

    public class PricingSchemaProdutoVindiModel
    {
        public decimal Price { get; set; }
    }

    /// <summary>A product as kept, with its id.</summary>
    public class ProductProdutoVindiModel : ProdutoAddVindiModel
    {
        public long Id { get; set; }
    }

    public class ProdutoVindiModel
    {
        public List<ProductProdutoVindiModel> Products { get; set; }
    }

    public class ProdutoDetalheVindiModel
    {
        public ProductProdutoVindiModel Product { get; set; }
    }
}
