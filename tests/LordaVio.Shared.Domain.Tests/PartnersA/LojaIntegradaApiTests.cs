/*
 * Checks VerificarCupomUtilizado against coupons kept in PartnerStore under a freshly registered
 * key. One coupon is updated with quantidade_usada set to 1 and must count as used, while the
 * other is untouched and must not.
 */
using System;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Domain.Interfaces.Services;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>The Loja Integrada API client (coupons and whether they were used).</summary>
    public class LojaIntegradaApiTests
    {
        [Fact]
        public void A_coupon_counts_as_used_once_the_shop_has_used_it()
        {
            var chave = "li-" + Guid.NewGuid().ToString("N");
            PartnerStore.RegisterShop("LojaIntegrada", chave);
            var loja = new Container().Get<ILojaIntegradaService>();

            var ana = loja.CupomAdicionar(chave, new CupomAddModels { codigo = "ANA10", tipo = "fixo", valor = "10", ativo = true });
            var bia = loja.CupomAdicionar(chave, new CupomAddModels { codigo = "BIA15", tipo = "porcentagem", valor = "15", ativo = true });
            // The update addresses the coupon by the Id that CupomAdicionar returned and sends its
            // full data again, with a use count now added.
            loja.CupomAtualizar(chave, new CupomAddModels { codigo = "ANA10", tipo = "fixo", valor = "10", ativo = true, quantidade_usada = 1 }, ana.Id.ToString());

            Assert.True(loja.VerificarCupomUtilizado(chave, ana.Id.ToString()));
            Assert.False(loja.VerificarCupomUtilizado(chave, bia.Id.ToString()));
        }
    }
}
