// Stand-in for the client of Tray's API (no Tray server here): keeps the shop's discount coupons in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class CouponService
    {
        private const string Kind = "coupons";

        public ResultMessageModels CouponAdd(ParameterModels parameter, AddCouponModels obj)
        {
            var coupon = new ObjectCouponModels { Id = PartnerStore.NextId().ToString(), DiscountCoupon = obj.DiscountCoupon };
            PartnerStore.Add(TrayShop.Platform, TrayShop.KnownKey(parameter), Kind, coupon);
            return new ResultMessageModels { Id = coupon.Id };
        }

        /// <summary>Makes the coupon give free shipping; null when the shop has no such coupon.</summary>
        public ResultMessageModels CouponAddRelationShipping(ParameterModels parameter, string couponId)
        {
            var coupon = Find(parameter, couponId);
            if (coupon == null)
                return null;

            coupon.FreeShipping = true;
            return new ResultMessageModels { Id = coupon.Id };
        }

        /// <summary>Limits the coupon to the given products; null when the shop has no such coupon.</summary>
        public ResultMessageModels CouponAddRelationProduct(ParameterModels parameter, string couponId, DiscountCouponProductModels obj)
        {
            var coupon = Find(parameter, couponId);
            if (coupon == null)
                return null;

            coupon.DiscountCouponProduct.AddRange(obj.DiscountCouponProduct);
            return new ResultMessageModels { Id = coupon.Id };
        }

        public CouponModels CouponFilter(ParameterModels parameter)
        {
            var coupons = TrayShop.Filter(TrayShop.List<ObjectCouponModels>(parameter, Kind), parameter.Filters, c => c.DiscountCoupon);
            return new CouponModels { Paging = TrayShop.Paging(coupons, parameter.Page), DiscountCoupons = TrayShop.Page(coupons, parameter.Page) };
        }

        public ObjectCouponModels CouponFilterById(ParameterModels parameter, string couponId)
        {
            return TrayShop.List<ObjectCouponModels>(parameter, Kind).FirstOrDefault(c => c.Id == couponId);
        }

        private ObjectCouponModels Find(ParameterModels parameter, string couponId)
        {
            TrayShop.KnownKey(parameter);
            return CouponFilterById(parameter, couponId);
        }
    }
}
