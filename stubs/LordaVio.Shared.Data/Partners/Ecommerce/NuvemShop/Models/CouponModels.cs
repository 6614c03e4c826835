// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): a coupon as the shop keeps it in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class CouponSendModels
    {
        public string code { get; set; }

        /// <summary>"absolute", "percentage" or "shipping".</summary>
        public string type { get; set; }

        public string value { get; set; }

        public int min_price { get; set; }

        public int max_uses { get; set; }

        /// <summary>yyyy-MM-dd.</summary>
        public string start_date { get; set; }

        public string end_date { get; set; }

        /// <summary>The ids of the categories the coupon is limited to.</summary>
        public List<string> categories { get; set; }
    }

    public class CouponModels
    {
        public long Id { get; set; }

        public string Code { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }

        /// <summary>True unless the shop refused the coupon.</summary>
        public bool Success { get; set; } = true;
    }
}
