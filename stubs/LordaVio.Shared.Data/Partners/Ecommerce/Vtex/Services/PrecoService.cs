// Stand-in for the client of VTEX's API (no VTEX server here): reads the shop's prices from PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class PrecoService
    {
        /// <summary>The price of configuracao.ProductId; null when the shop has none.</summary>
        public PrecoObjetoModels Obter(ConfiguracaoModel configuracao)
        {
            return VtexShop.Find<PrecoObjetoModels>(configuracao, "prices", p => p.ItemId == configuracao.ProductId);
        }
    }
}
