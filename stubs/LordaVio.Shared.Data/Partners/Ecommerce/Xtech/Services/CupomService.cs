// Stand-in for the client of Xtech's API (no Xtech server here): keeps the shop's coupons in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services
{
    public class CupomService
    {
        private const string Kind = "coupons";

        /// <summary>True only for a shop PartnerStore knows with that address and key.</summary>
        public bool ValidApi(string pathUrl, string apiKey, int page, int perPage)
        {
            return PartnerStore.IsKnown(XtechShop.Platform, XtechShop.Key(pathUrl, apiKey));
        }

        /// <summary>Creates the coupon (a CupomModels or the same fields in any object); answers its code.</summary>
        public IList<CupomResultModels> CupomAdd(string pathUrl, string apiKey, object data)
        {
            return Add(pathUrl, apiKey, StandInJson.As<CupomModels>(data).coupon);
        }

        /// <summary>Creates a free-shipping coupon (a CupomShippingModels or the same fields in any object); answers its code.</summary>
        public IList<CupomResultModels> CupomAddShipping(string pathUrl, string apiKey, object data)
        {
            var shipping = StandInJson.As<CupomShippingModels>(data).coupon;
            return Add(pathUrl, apiKey, new DataModels { code = shipping.code, reduction_target = "shipping", reduction_type = "shipping" });
        }

        public IList<CupomListModels> CupomListarTodos(string pathUrl, string apiKey, int page, int perPage)
        {
            return PartnerStore.Page(XtechShop.List<DataModels>(pathUrl, apiKey, Kind), page, perPage)
                .Select(c => new CupomListModels { coupon = c })
                .ToList();
        }

        private static IList<CupomResultModels> Add(string pathUrl, string apiKey, DataModels coupon)
        {
            PartnerStore.Add(XtechShop.Platform, XtechShop.KnownKey(pathUrl, apiKey), Kind, coupon);
            return new List<CupomResultModels> { new CupomResultModels { code = coupon.code } };
        }
    }
}
