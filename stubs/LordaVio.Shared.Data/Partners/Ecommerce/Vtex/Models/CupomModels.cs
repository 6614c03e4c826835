// Stand-in for the client of VTEX's API (no VTEX server here): a coupon as the shop keeps it in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class CupomAddModels
    {
        public string CouponCode { get; set; }

        /// <summary>The coupon applies the promotion with the same utm_source and utm_campaign.</summary>
        public string UtmSource { get; set; }

        public string UtmCampaign { get; set; }
    }

    public class CupomModels
    {
        public string CouponCode { get; set; }

        public string UtmSource { get; set; }

        public string UtmCampaign { get; set; }

        /// <summary>How many orders used the coupon.</summary>
        public int Usage { get; set; }

        /// <summary>Why VTEX refused the coupon; null when it was saved.</summary>
        public List<string> Errors { get; set; }
    }
}
