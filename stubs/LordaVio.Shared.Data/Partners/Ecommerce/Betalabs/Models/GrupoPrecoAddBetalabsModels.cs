// Stand-in for the client of Betalabs' API (no Betalabs server here): the price group (discount) a coupon applies.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models
{
    public class GrupoPrecoAddBetalabsModels
    {
        public string description { get; set; }

        public string eligibility { get; set; }

        public OrderDiscountGrupoPrecoAddBetalabsModels order_discount { get; set; }

        public string type { get; set; }

        public int priority { get; set; }

        public bool cumulative { get; set; }

        public string valid_from { get; set; }

        public string valid_until { get; set; }
    }

    public class OrderDiscountGrupoPrecoAddBetalabsModels
    {
        public decimal discount { get; set; }

        public decimal maximum_discount_amount { get; set; }

        public string type { get; set; }
    }

    /// <summary>The product a price group applies to.</summary>
    public class GrupoPrecoProdutoAddBetalabsModels
    {
        public string product_id { get; set; }
    }
}
