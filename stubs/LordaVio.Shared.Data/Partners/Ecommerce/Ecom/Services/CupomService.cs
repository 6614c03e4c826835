// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): the shop's discount coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services
{
    public class CupomService
    {
        public void Adicionar(CupomModels cupom, ConfiguracaoModels configuracao) => EcomApi.Adicionar(configuracao, "coupons", cupom);
    }
}
