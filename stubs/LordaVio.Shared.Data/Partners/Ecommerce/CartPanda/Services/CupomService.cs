// Stand-in for the client of CartPanda's API (no CartPanda server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Services
{
    public class CupomService
    {
        /// <summary>Keeps the coupon with a new id and gives it back.</summary>
        public CupomDataModels Criar(CupomAddModels cupom, string subdominio, string token)
            => CartPandaApi.Adicionar(subdominio, token, "coupons", new CupomDataModels
            {
                Id = PartnerStore.NextId().ToString(),
                Code = cupom.Code,
                Type = cupom.Type,
                Discount = cupom.Discount,
                AppliesTo = cupom.AppliesTo,
                AppliesToSpecificProduct = cupom.AppliesToSpecificProduct
            });
    }
}
