// Stand-in for the client of Magento's API (no Magento server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services
{
    public class CouponsService
    {
        public bool ValidApi(Token token) => MagentoApi.Conhecida(token);

        /// <summary>Keeps the coupon; false when the shop is unknown (the API refuses the login).</summary>
        public bool CouponCreate(Token token, CouponModels obj)
        {
            if (!MagentoApi.Conhecida(token))
                return false;

            MagentoApi.Adicionar(token, "coupons", obj);
            return true;
        }
    }
}
