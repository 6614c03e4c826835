// Stand-in for the client of Vnda's API (no Vnda server here): the coupons of the shop's promotions, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    public class CupomService
    {
        /// <summary>Keeps the coupon with a new id under the promotion; the API answers with the coupons it made.</summary>
        public IList<CupomModels> Adicionar(string token, string dominio, long promocaoId, CupomAddModels cupom)
            => new List<CupomModels>
            {
                VndaApi.Adicionar(token, dominio, VndaApi.DaPromocao(promocaoId, "coupons"), new CupomModels
                {
                    Id = PartnerStore.NextId().ToString(),
                    Code = cupom.Code
                })
            };
    }
}
