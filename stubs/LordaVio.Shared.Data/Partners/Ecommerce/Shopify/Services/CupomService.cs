// Stand-in for the client of Shopify's Admin API (no Shopify server here): the discount codes, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services
{
    public class CupomService
    {
        public void Adicionar(ConfiguracaoModels configuracao, CupomModels cupom)
        {
            ShopifyApi.Adicionar(configuracao, "coupons", cupom.DiscountCode);
        }
    }
}
