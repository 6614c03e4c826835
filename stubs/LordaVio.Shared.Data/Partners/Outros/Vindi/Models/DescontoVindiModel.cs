// Stand-in for the client of Vindi's API (no Vindi server here): discounts on subscription items, as PartnerStore keeps them (kind "discounts").
namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The discount to add.</summary>
    public class DescontoAddVindiModel
    {
        public long ProductItemId { get; set; }
        public string DiscountType { get; set; }
        public decimal Percentage { get; set; }
        public decimal Amount { get; set; }
        public int Quantity { get; set; }
        public long Cycles { get; set; }
    }

    /// <summary>A discount as kept, with its id.</summary>
    public class DiscountDescontoVindiModel : DescontoAddVindiModel
    {
        public long Id { get; set; }
    }

    public class DescontoVindiModel
    {
        public DiscountDescontoVindiModel Discount { get; set; }
    }
}
