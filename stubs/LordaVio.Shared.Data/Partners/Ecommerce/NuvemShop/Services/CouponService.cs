// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): keeps the shop's coupons in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class CouponService
    {
        private const string Kind = "coupons";

        /// <summary>Creates the coupon (a CouponSendModels or the same fields in any object); Success is false when the code is missing or taken.</summary>
        public CouponModels CouponCreate(string storeId, string token, object data)
        {
            var key = NuvemShopShop.KnownKey(storeId, token);
            var send = StandInJson.As<CouponSendModels>(data);
            if (string.IsNullOrWhiteSpace(send.code) || NuvemShopShop.List<CouponModels>(storeId, token, Kind).Any(c => c.Code == send.code))
                return new CouponModels { Code = send.code, Success = false };

            return PartnerStore.Add(NuvemShopShop.Platform, key, Kind, new CouponModels
            {
                Id = PartnerStore.NextId(),
                Code = send.code,
                Type = send.type,
                Value = send.value,
                Success = true
            });
        }

        /// <summary>The coupon with that id; null when the shop has none.</summary>
        public CouponModels CouponUsed(string storeId, string token, string id)
        {
            return NuvemShopShop.List<CouponModels>(storeId, token, Kind).FirstOrDefault(c => c.Id.ToString() == id);
        }

        public IList<CouponModels> CouponAll(string storeId, string token, int page, int perPage)
        {
            return PartnerStore.Page(NuvemShopShop.List<CouponModels>(storeId, token, Kind), page, perPage);
        }
    }
}
