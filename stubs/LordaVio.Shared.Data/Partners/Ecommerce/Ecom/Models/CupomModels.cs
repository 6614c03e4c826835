// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): a discount coupon of the shop.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models
{
    public class CupomModels
    {
        public string ValueName { get; set; }

        public string Message { get; set; }

        public CouponCupomModels Coupon { get; set; }
    }

    public class CouponCupomModels
    {
        public bool CumulativeDiscount { get; set; }

        public DiscountCupomModels Discount { get; set; }

        public int UsageLimit { get; set; }

        public int TotalUsageLimit { get; set; }

        public List<string> ProductsIds { get; set; }
    }

    public class DiscountCupomModels
    {
        public string ApplyAt { get; set; }

        public string Type { get; set; }

        public decimal Value { get; set; }
    }
}
