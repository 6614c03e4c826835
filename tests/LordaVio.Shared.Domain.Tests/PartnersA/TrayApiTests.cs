/*
 * Runs the Tray client against PartnerStore, an in-memory partner backend, keyed by the shop's
 * address and code. It covers four areas: coupon redemption for each prize category, the refusals
 * that leave no records, order paging and status listing, and the shop's login and registration
 * lookup. Redemption tests build a Resgate, so points and coupons land in its lists. The order and
 * login tests need no repositories and resolve services from a bare Container.
 */
using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>The Tray API client (prize coupons, orders, the shop's login).</summary>
    public class TrayApiTests
    {
        /// <summary>
        /// Fresh per test instance, so each test's shop and its PartnerStore data are separate from
        /// every other test's.
        /// </summary>
        private readonly string _endereco = "https://loja-" + Guid.NewGuid().ToString("N") + ".tray.test";
        private readonly string _codigo = "code-" + Guid.NewGuid().ToString("N");
        private string Key => _endereco + "|" + _codigo;
        private ParameterModels Parametro(int pagina) => new ParameterModels { ApiAddress = _endereco, Page = pagina, ParameterAuth = new ParameterAuthModels(_codigo, _endereco) };

        public TrayApiTests()
        {
            // Registers the shop before any data is added. It also stores product p-9 with
            // reference SKU-9, which a product prize's SKU resolves to.
            PartnerStore.RegisterShop("Tray", Key);
            PartnerStore.Add("Tray", Key, "products", new ObjectProductModels { Product = new DataProductModels { Id = "p-9", Name = "Caneca", Reference = "SKU-9" } });
        }

        [Fact]
        public void Prizes_are_redeemed_as_Tray_coupons_of_their_kind_and_their_points_debited()
        {
            var resgate = new Resgate(saldo: 1000);
            resgate.Integracao(Settings.GrupoParceiroTrayId, _codigo, _endereco);
            var tray = resgate.Get<ITrayService>();
            // Four prizes of 200 points each, one per category, all worth 12.50 and all naming
            // SKU-9.
            var premios = new[] { "fixed", "discount", "free-shipping", "other" }.Select(c => resgate.Premio(c, 200, 12.50m, "SKU-9")).ToList();

            var codigos = premios.Select(p => tray.Coupon(p, Resgate.Documento, resgate.StoreId, resgate.Membro)["code"]).ToList();

            // Each category maps to its own coupon shape. fixed becomes a "$" coupon of 12.50, and
            // discount becomes "%" 12.50. free-shipping becomes "%" 0.00 with FreeShipping set.
            // other becomes "%" 100.00, limited to product p-9, which is looked up by the SKU-9
            // reference.
            Assert.Equal(new[] { codigos[0] + " $ 12.50 False ", codigos[1] + " % 12.50 False ", codigos[2] + " % 0.00 True ", codigos[3] + " % 100.00 False p-9" },
                PartnerStore.List<ObjectCouponModels>("Tray", Key, "coupons").Select(c => $"{c.DiscountCoupon.code} {c.DiscountCoupon.type} {c.DiscountCoupon.value} {c.FreeShipping} {string.Join(",", c.DiscountCouponProduct.Select(p => p.product_id))}"));
            // Every code begins with the first four characters of Documento.
            Assert.All(codigos, c => Assert.StartsWith("5299", c));
            // One -200 debit per redemption, taken in order from the 1000 balance.
            Assert.Equal(new[] { -200m, -200m, -200m, -200m }, resgate.Lancamentos.Select(l => l.Pontos));
            Assert.All(resgate.Lancamentos, l => Assert.Equal((SettingsEnum.TipoPontucacao.Resgate, SettingsEnum.Parceiros.TRAY), (l.Tipo, l.Parceiro)));
            Assert.Equal(codigos, resgate.Cupons.Select(c => c.Codigo));
            // The stored coupon types follow the prize order, giving fixed 2, discount 1,
            // free-shipping 3 and other 4.
            Assert.Equal(new[] { 2, 1, 3, 4 }, resgate.Cupons.Select(c => c.Tipo));
            Assert.Equal(premios, resgate.Cupons.Select(c => c.PremioId));
            Assert.All(resgate.Cupons, c => Assert.Equal((12.50m, Guid.Parse(resgate.Membro.Id)), (c.Valor, c.MembroId.Value)));
        }

        [Theory]
        [InlineData("saldo", "Desculpe, ocorreu algum erro, tente novamente.")]
        [InlineData("sem-integracao", "Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.")]
        [InlineData("sem-produto", "Nenhum prêmio encontrado.")]
        [InlineData("sem-premio", "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio")]
        public void A_redemption_that_cannot_be_made_records_nothing(string caso, string mensagem)
        {
            // sem-integracao skips the link. sem-premio passes an id that Obter never returns.
            // sem-produto uses a product prize whose SKU-X matches no stored product. The saldo
            // case leaves 150 points against a 200-point prize.
            var resgate = new Resgate(saldo: caso == "saldo" ? 150 : 500);
            if (caso != "sem-integracao")
                resgate.Integracao(Settings.GrupoParceiroTrayId, _codigo, _endereco);
            var premioId = caso == "sem-premio" ? Guid.NewGuid() : resgate.Premio(caso == "sem-produto" ? "other" : "fixed", 200, 15, caso == "sem-produto" ? "SKU-X" : null);

            // The thrown type must be exactly Exception, not a subclass, and its message is
            // compared verbatim.
            var erro = Assert.Throws<Exception>(() => resgate.Get<ITrayService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, resgate.Membro));

            Assert.Equal(mensagem, erro.Message);
            Assert.Empty(resgate.Lancamentos);
            Assert.Empty(resgate.Cupons);
        }

        [Fact]
        public void Orders_are_read_by_page_and_their_statuses_across_pages()
        {
            // Order i has status i % 3, so statuses cycle 1, 2, 0.
            for (var i = 1; i <= 35; i++)
                PartnerStore.Add("Tray", Key, "orders", new DataOrderTrayModels { Id = i.ToString(), Total = i + ".90", OrderStatus = new Domain.ViewModels.OrderStatusOrderModels { Id = (i % 3).ToString(), Status = "s" + i % 3 } });
            var tray = new Container().Get<ITrayService>();

            var pagina = tray.OrderFilter(Parametro(2));
            var status = tray.OrderFilterStatus(Parametro(1));

            Assert.Equal(35, pagina.TotalRegistros);
            // Page 2 holds orders 31 to 35, so pages here are 30 orders long, while TotalRegistros
            // still counts all 35.
            Assert.Equal(new[] { "31 31.90 1", "32 32.90 2", "33 33.90 0", "34 34.90 1", "35 35.90 2" }, pagina.Orders.Select(o => $"{o.Id} {o.Total} {o.OrderStatus.Id}"));
            // Statuses are listed once each, in the order they first appear.
            Assert.Equal(new[] { "1", "2", "0" }, status.OrdersStatus.Select(s => s.OrderStatus.Id));
        }

        [Fact]
        public void A_shop_logs_in_with_its_code_and_shows_its_registration()
        {
            PartnerStore.Add("Tray", Key, "info", new InfoModels { Id = "9001", CompanyName = "Loja da Ana", Cnpj = "11222333000181", City = "Recife" });
            var tray = new Container().Get<ITrayParceiroService>();

            var login = tray.Login(_endereco, _codigo);
            // A wrong code yields a login object with no access token rather than an exception.
            var recusado = tray.Login(_endereco, "outro-codigo");
            var info = tray.Obter(_endereco, _codigo);

            Assert.Equal((_endereco, "9001"), (login.ApiHost, login.StoreId));
            Assert.False(string.IsNullOrEmpty(login.AccessToken) || string.IsNullOrEmpty(login.RefreshToken));
            Assert.Null(recusado.AccessToken);
            Assert.Equal(("9001", "Loja da Ana", "11222333000181", "Recife"), (info.Id, info.CompanyName, info.Cnpj, info.City));
        }
    }
}
