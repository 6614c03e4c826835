// Stand-in for the client of Kruzer's API (no Kruzer server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Services
{
    /// <summary>A shop is known in PartnerStore as platform "Kruzer" with key "{Organization}|{Tenant}".</summary>
    public class CupomService
    {
        private const string Plataforma = "Kruzer";

        private static string Chave(CupomModels cupom) => cupom.Organization + "|" + cupom.Tenant;

        /// <summary>Keeps the coupon with a new id; a coupon for an unknown shop is refused with a message, as the API does.</summary>
        public CupomRetornoModels Adicionar(CupomModels cupom)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(cupom)))
                return new CupomRetornoModels { Message = "Kruzer: organização/tenant não autorizados." };

            return PartnerStore.Add(Plataforma, Chave(cupom), "coupons", new CupomRetornoModels
            {
                Id = PartnerStore.NextId().ToString(),
                Organization = cupom.Organization,
                Tenant = cupom.Tenant,
                Key = cupom.Key,
                Description = cupom.Description,
                IsPercent = cupom.IsPercent,
                DiscountValue = cupom.DiscountValue,
                ApplicableCases = cupom.ApplicableCases,
                CreatedAt = cupom.CreatedAt,
                StartDate = cupom.StartDate,
                EndDate = cupom.EndDate
            });
        }
    }
}
