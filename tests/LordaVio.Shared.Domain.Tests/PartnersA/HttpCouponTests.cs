using System;
using LordaVio.Shared.Domain.Interfaces.Services;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>
    /// Jobs 44, 45, 47: Nuvemshop's, Loja Integrada's and WBuy's Coupon post the coupon over HTTP to a host they name
    /// themselves (nuvemshop_url_api, lojaintegrada_url, https://api.wbuy.com.br/v1/): tested up to that call.
    /// </summary>
    public class HttpCouponTests
    {
        [Theory]
        [InlineData("NuvemShop")]
        [InlineData("LojaIntegrada")]
        [InlineData("WBuy")]
        public void A_prize_the_shop_does_not_have_is_refused_before_the_platform_is_called(string platform)
        {
            var resgate = new Resgate(saldo: 500);

            var erro = Assert.Throws<Exception>(() => Coupon(resgate, platform, Guid.NewGuid()));

            Assert.Equal("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio", erro.Message);
            Assert.Empty(resgate.Lancamentos);
        }

        [Fact]
        public void WBuy_has_no_coupon_for_a_product_prize()
        {
            var resgate = new Resgate(saldo: 500);

            var erro = Assert.Throws<Exception>(() => Coupon(resgate, "WBuy", resgate.Premio("other", 100, 0, "p-1")));

            Assert.Equal("Tipo de cupom inválido", erro.Message);
            Assert.Empty(resgate.Lancamentos);
        }

        private static object Coupon(Resgate resgate, string platform, Guid premioId) => platform switch
        {
            "NuvemShop" => resgate.Get<INuvemShopService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "loja", "token", resgate.Membro),
            "LojaIntegrada" => resgate.Get<ILojaIntegradaService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "chave", resgate.Membro),
            _ => resgate.Get<IWBuyService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, "usuario", "senha", resgate.Membro)
        };
    }
}
