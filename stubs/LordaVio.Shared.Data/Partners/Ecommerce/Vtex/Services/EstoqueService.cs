// Stand-in for the client of VTEX's API (no VTEX server here): reads the shop's stock from PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class EstoqueService
    {
        /// <summary>The stock of configuracao.ProductId; null when the shop has none.</summary>
        public EstoqueModels Obter(ConfiguracaoModel configuracao)
        {
            return VtexShop.Find<EstoqueModels>(configuracao, "stock", e => e.ProductId == configuracao.ProductId);
        }
    }
}
