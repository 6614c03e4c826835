// Stand-in for the client of VTEX's API (no VTEX server here): keeps the shop's promotions in PartnerStore.
using System;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class PromocaoService
    {
        private const string Kind = "promotions";

        /// <summary>Saves the promotion under a new id (VTEX's ids are GUIDs).</summary>
        public PromocaoModels Adicionar(ConfiguracaoModel configuracao, PromocaoAddModels promocao)
        {
            // Keeps only name and UTM fields; VTEX stores the whole configuration.
            return PartnerStore.Add(VtexShop.Platform, VtexShop.KnownKey(configuracao), Kind, new PromocaoModels
            {
                IdCalculatorConfiguration = Guid.NewGuid().ToString(),
                Name = promocao.Name,
                UtmSource = promocao.UtmSource,
                UtmCampaign = promocao.UtmCampaign
            });
        }

        /// <summary>The promotion with that id; null when the shop has none.</summary>
        public PromocaoModels Obter(ConfiguracaoModel configuracao, string promocaoId)
        {
            return VtexShop.Find<PromocaoModels>(configuracao, Kind, p => p.IdCalculatorConfiguration == promocaoId);
        }
    }
}
