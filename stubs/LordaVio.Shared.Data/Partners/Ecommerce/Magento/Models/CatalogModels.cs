// Stand-in for the client of Magento's API (no Magento server here): customers, countries, products and coupons of the shop.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models
{
    public class CustomerModels
    {
        public long CustomerId { get; set; }
    }

    public class CountryModels
    {
        /// <summary>ISO code, e.g. BR.</summary>
        public string CountryId { get; set; }
    }

    public class ProductModels
    {
        public string ProductId { get; set; }
    }

    /// <summary>A coupon sent to the shop (the callers fill no field of it).</summary>
    public class CouponModels
    {
    }
}
