// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the coupon models.
namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models
{
    /// <summary>A coupon as sent to and kept by the shop (the shop gives it its id).</summary>
    public class CouponModels
    {
        public long id { get; set; }

        public string code { get; set; }

        /// <summary>"percent", "fixed_cart" or "fixed_product".</summary>
        public string type { get; set; }

        public string amount { get; set; }

        public string description { get; set; }

        public bool individual_use { get; set; }

        public string usage_limit { get; set; }

        public string usage_limit_per_user { get; set; }

        /// <summary>yyyy-MM-dd.</summary>
        public string expiry_date { get; set; }

        public bool enable_free_shipping { get; set; }

        public bool free_shipping { get; set; }

        public bool exclude_sale_items { get; set; }

        public string minimum_amount { get; set; }

        public string maximum_amount { get; set; }
    }

    /// <summary>The shop's answer about one coupon.</summary>
    public class CouponDataModels
    {
        public long Id { get; set; }

        public string Code { get; set; }
    }
}
