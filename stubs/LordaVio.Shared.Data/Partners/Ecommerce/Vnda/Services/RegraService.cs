// Stand-in for the client of Vnda's API (no Vnda server here): the discount rules of the shop's promotions, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    public class RegraService
    {
        public void Adicionar(string token, string dominio, long promocaoId, RegraModels regra)
            => VndaApi.Adicionar(token, dominio, VndaApi.DaPromocao(promocaoId, "rules"), regra);
    }
}
