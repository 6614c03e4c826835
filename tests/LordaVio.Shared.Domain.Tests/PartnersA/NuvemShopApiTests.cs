/*
 * Checks ProductNuvem, which redeems a product prize as a Nuvemshop coupon. The prize's product
 * reference is looked up among the shop's products in PartnerStore. The coupon becomes an absolute
 * discount worth the variant's price. The response carries the product URL, name and a link
 * applying the coupon, and points are debited only once the product is found.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>The Nuvemshop API client (a product prize redeemed as a coupon worth the product; ProductNuvem is on the class, not on INuvemShopService).</summary>
    public class NuvemShopApiTests
    {
        private readonly string _lojaId = "nuvem-" + Guid.NewGuid().ToString("N");
        private readonly string _token = "token-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Both rows use variant 1. A promotional price of 79.90 wins, while 0.00 counts as none,
        /// so the regular 89.90 is used; variant 2's 99.90 is never chosen.
        /// </summary>
        [Theory]
        [InlineData("79.90", "79.90")]
        [InlineData("0.00", "89.90")]
        public void A_product_prize_becomes_a_coupon_worth_the_products_price(string promocional, string valor)
        {
            // Nuvemshop shops are keyed by the shop id and the token joined with "|".
            PartnerStore.RegisterShop("NuvemShop", _lojaId + "|" + _token);
            PartnerStore.Add("NuvemShop", _lojaId + "|" + _token, "products", new ProductModels
            {
                Id = 123, Name = new ProductNameModels { Pt = "Caneca" }, CanonicalUrl = "https://loja.test/caneca",
                Categories = new List<ProductCategoryModels> { new ProductCategoryModels { Id = 5 } },
                Variants = new List<ProductVariantModels> { new ProductVariantModels { Id = 1, Price = "89.90", PromotionalPrice = promocional }, new ProductVariantModels { Id = 2, Price = "99.90" } }
            });
            var resgate = new Resgate(saldo: 500);
            resgate.Integracao(Settings.GrupoParceiroNuvemId, _token, lojaId: _lojaId);
            var premioId = resgate.Premio("other", 250, 0, "123-2");

            var resposta = resgate.Get<Services.NuvemShopService>().ProductNuvem(premioId, Resgate.Documento, resgate.StoreId, _lojaId, _token, resgate.Membro);

            var cupom = Assert.Single(PartnerStore.List<CouponModels>("NuvemShop", _lojaId + "|" + _token, "coupons"));
            // The stored coupon carries the code the response returned, type "absolute" and the
            // chosen price.
            Assert.Equal(new[] { resposta["code"], "absolute", valor }, new[] { cupom.Code, cupom.Type, cupom.Value });
            Assert.Equal(new[] { "https://loja.test/caneca", "Caneca", "true" }, new[] { resposta["url"], resposta["name"], resposta["isVariants"] });
            // The message links to the product page with the coupon code as a query parameter.
            Assert.Contains($"https://loja.test/caneca?coupon={cupom.Code}", resposta["message"]);
            Assert.Equal((-250m, SettingsEnum.Parceiros.nuvemshop), (Assert.Single(resgate.Lancamentos).Pontos, resgate.Lancamentos[0].Parceiro));
            var premioCupom = Assert.Single(resgate.Cupons);
            // The prize coupon has type 4 (product) and a value equal to the price, parsed with
            // invariant culture so "89.90" reads as 89.90 in any locale.
            Assert.Equal((cupom.Code, 4, decimal.Parse(valor, System.Globalization.CultureInfo.InvariantCulture)), (premioCupom.Codigo, premioCupom.Tipo, premioCupom.Valor));
        }

        [Fact]
        public void A_product_the_shop_does_not_sell_is_not_redeemed()
        {
            PartnerStore.RegisterShop("NuvemShop", _lojaId + "|" + _token);
            var resgate = new Resgate(saldo: 500);
            resgate.Integracao(Settings.GrupoParceiroNuvemId, _token, lojaId: _lojaId);
            // No product in the shop matches "404".
            var premioId = resgate.Premio("other", 250, 0, "404");

            var erro = Assert.Throws<Exception>(() => resgate.Get<Services.NuvemShopService>().ProductNuvem(premioId, Resgate.Documento, resgate.StoreId, _lojaId, _token, resgate.Membro));

            Assert.Equal("Nenhum prêmio encontrado.", erro.Message);
            Assert.Empty(resgate.Lancamentos);
        }
    }
}
