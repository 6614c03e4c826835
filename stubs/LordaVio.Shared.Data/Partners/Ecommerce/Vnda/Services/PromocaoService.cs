// Stand-in for the client of Vnda's API (no Vnda server here): the shop's promotions, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    public class PromocaoService
    {
        /// <summary>Keeps the promotion with a new id and gives it back.</summary>
        public PromocaoModels Adicionar(string token, string dominio, PromocaoAddModels promocao)
            => VndaApi.Adicionar(token, dominio, "promotions", new PromocaoModels
            {
                Id = PartnerStore.NextId(),
                Name = promocao.Name,
                Description = promocao.Description,
                StartAt = promocao.StartAt,
                EndAt = promocao.EndAt
            });
    }
}
