// Stand-in for the client of VTEX's API (no VTEX server here): keeps the shop's coupons in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class CupomService
    {
        private const string Kind = "coupons";

        /// <summary>Saves the coupon (replacing one with the same code); a coupon without a code comes back with Errors.</summary>
        public CupomModels Adicionar(ConfiguracaoModel configuracao, CupomAddModels cupom)
        {
            var key = VtexShop.KnownKey(configuracao);
            if (string.IsNullOrWhiteSpace(cupom.CouponCode))
                return new CupomModels { Errors = new List<string> { "couponCode is required" } };

            PartnerStore.Remove<CupomModels>(VtexShop.Platform, key, Kind, c => c.CouponCode == cupom.CouponCode);
            return PartnerStore.Add(VtexShop.Platform, key, Kind, new CupomModels
            {
                CouponCode = cupom.CouponCode,
                UtmSource = cupom.UtmSource,
                UtmCampaign = cupom.UtmCampaign
            });
        }

        /// <summary>True when an order used the coupon.</summary>
        public bool CupomUtilizado(ConfiguracaoModel configuracao, string codigoCupom)
        {
            var cupom = VtexShop.Find<CupomModels>(configuracao, Kind, c => c.CouponCode == codigoCupom);
            return cupom != null && cupom.Usage > 0;
        }

        /// <summary>Archives the coupon: it no longer applies nor is listed.</summary>
        public void Arquivar(ConfiguracaoModel configuracao, string codigoCupom)
        {
            PartnerStore.Remove<CupomModels>(VtexShop.Platform, VtexShop.KnownKey(configuracao), Kind, c => c.CouponCode == codigoCupom);
        }
    }
}
