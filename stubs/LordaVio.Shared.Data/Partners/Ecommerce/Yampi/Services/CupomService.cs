// Stand-in for the client of Yampi's API (no Yampi server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Services
{
    public class CupomService
    {
        /// <summary>Keeps the coupon with a new id and gives it back.</summary>
        public CupomModels Criar(CupomAddModels cupom, string subdominio, string token, string secretKey)
            => new CupomModels
            {
                Data = YampiApi.Adicionar(subdominio, token, secretKey, "coupons", new CupomModelsData
                {
                    Id = PartnerStore.NextId().ToString(),
                    Code = cupom.Code,
                    DiscountType = cupom.DiscountType,
                    Value = cupom.Value,
                    FreeShipment = cupom.FreeShipment,
                    Restrictions = cupom.Restrictions
                })
            };
    }
}
