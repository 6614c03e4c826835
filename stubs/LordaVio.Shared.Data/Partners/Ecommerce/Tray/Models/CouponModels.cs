// Stand-in for the client of Tray's API (no Tray server here): discount coupons as the shop keeps them in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class AddCouponModels
    {
        public AddDataCouponModels DiscountCoupon { get; set; }
    }

    public class AddDataCouponModels
    {
        public string code { get; set; }

        /// <summary>"$" (value) or "%" (percent).</summary>
        public string type { get; set; }

        public string description { get; set; }

        public string value { get; set; }
    }

    /// <summary>One coupon of the shop, with the relations added to it (free shipping, products).</summary>
    public class ObjectCouponModels
    {
        public ObjectCouponModels()
        {
            DiscountCouponProduct = new List<DataDiscountCouponProductModels>();
        }

        public string Id { get; set; }

        public AddDataCouponModels DiscountCoupon { get; set; }

        public bool FreeShipping { get; set; }

        public List<DataDiscountCouponProductModels> DiscountCouponProduct { get; set; }
    }

    public class CouponModels
    {
        public PagingModels Paging { get; set; }

        public List<ObjectCouponModels> DiscountCoupons { get; set; }
    }

    public class DiscountCouponProductModels
    {
        public List<DataDiscountCouponProductModels> DiscountCouponProduct { get; set; }
    }

    public class DataDiscountCouponProductModels
    {
        public string product_id { get; set; }
    }

    public class ResultMessageModels
    {
        public string Id { get; set; }
    }

    /// <summary>A coupon the domain asks for, before it becomes Tray's AddCouponModels.</summary>
    public class AddCouponTrayModels
    {
        public string Document { get; set; }

        public string Description { get; set; }

        public decimal Value { get; set; }

        public List<string> ProductId { get; set; }
    }
}
