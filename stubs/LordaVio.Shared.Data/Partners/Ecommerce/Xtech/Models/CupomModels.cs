// Stand-in for the client of Xtech's API (no Xtech server here): coupons, sent and kept in PartnerStore as Xtech's "coupon" objects.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models
{
    public class CupomModels
    {
        public DataModels coupon { get; set; }
    }

    /// <summary>A coupon: what it reduces (price or shipping), how (percent or fixed) and by how much, when and how often.</summary>
    public class DataModels
    {
        public string code { get; set; }

        /// <summary>whole_order...</summary>
        public string apply_type { get; set; }

        /// <summary>price or shipping.</summary>
        public string reduction_target { get; set; }

        /// <summary>percent, fixed or shipping.</summary>
        public string reduction_type { get; set; }

        public string reduction_amount { get; set; }

        /// <summary>yyyy-MM-dd.</summary>
        public string start_date { get; set; }

        public string end_date { get; set; }

        public string max_uses { get; set; }

        public string limit_per_user { get; set; }

        public string min_value { get; set; }

        public string min_product_quantity { get; set; }

        public string spent_amount { get; set; }

        /// <summary>"1" active.</summary>
        public string status { get; set; }
    }

    /// <summary>A free-shipping coupon: only its code is sent.</summary>
    public class CupomShippingModels
    {
        public DataShippingModels coupon { get; set; }
    }

    public class DataShippingModels
    {
        public string code { get; set; }
    }

    public class CupomResultModels
    {
        public string code { get; set; }
    }

    public class CupomListModels
    {
        public DataModels coupon { get; set; }
    }
}
