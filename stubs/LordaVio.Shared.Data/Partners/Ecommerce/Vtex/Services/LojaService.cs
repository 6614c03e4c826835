// Stand-in for the client of VTEX's API (no VTEX server here): the account of a shop that PartnerStore knows.
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class LojaService
    {
        /// <summary>The shop's account; null when the keys don't open it.</summary>
        public LojaModels Obter(ConfiguracaoModel configuracao)
        {
            return VtexShop.IsKnown(configuracao) ? new LojaModels { AccountName = configuracao.AccountName } : null;
        }
    }
}
