// Stand-in for the client of Shopify's Admin API (no Shopify server here): the price rules, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services
{
    public class RegraDescontoService
    {
        /// <summary>Creates the price rule; the answer carries it with the id the shop gave it.</summary>
        public RegrasDescontoModels Adicionar(ConfiguracaoModels configuracao, RegrasDescontoModels regras)
        {
            regras.PriceRule.Id = PartnerStore.NextId();
            ShopifyApi.Adicionar(configuracao, "pricerules", regras.PriceRule);
            return new RegrasDescontoModels { PriceRule = regras.PriceRule };
        }
    }
}
