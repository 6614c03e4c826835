using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>Job 42: the Tray API client (prize coupons, orders, the shop's login).</summary>
    public class TrayApiTests
    {
        private readonly string _endereco = "https://loja-" + Guid.NewGuid().ToString("N") + ".tray.test";
        private readonly string _codigo = "code-" + Guid.NewGuid().ToString("N");
        private string Key => _endereco + "|" + _codigo;
        private ParameterModels Parametro(int pagina) => new ParameterModels { ApiAddress = _endereco, Page = pagina, ParameterAuth = new ParameterAuthModels(_codigo, _endereco) };

        public TrayApiTests()
        {
            PartnerStore.RegisterShop("Tray", Key);
            PartnerStore.Add("Tray", Key, "products", new ObjectProductModels { Product = new DataProductModels { Id = "p-9", Name = "Caneca", Reference = "SKU-9" } });
        }

        [Theory]
        [InlineData("fixed", "$", "15", 2)]
        [InlineData("discount", "%", "15", 1)]
        [InlineData("free-shipping", "%", "0.00", 3)]
        [InlineData("other", "%", "100.00", 4)]
        public void A_prize_is_redeemed_as_a_Tray_coupon_and_its_points_are_debited(string categoria, string tipo, string valor, int tipoCupom)
        {
            var resgate = new Resgate(saldo: 500);
            resgate.Integracao(Settings.GrupoParceiroTrayId, _codigo, _endereco);
            var premioId = resgate.Premio(categoria, 200, 15, "SKU-9");

            var codigo = resgate.Get<ITrayService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, resgate.Membro)["code"];

            var cupom = Assert.Single(PartnerStore.List<ObjectCouponModels>("Tray", Key, "coupons"));
            Assert.Equal(new[] { codigo, tipo, valor }, new[] { cupom.DiscountCoupon.code, cupom.DiscountCoupon.type, cupom.DiscountCoupon.value });
            Assert.StartsWith("5299", codigo);
            Assert.Equal(categoria == "free-shipping", cupom.FreeShipping);
            Assert.Equal(categoria == "other" ? new[] { "p-9" } : new string[0], cupom.DiscountCouponProduct.Select(p => p.product_id));
            var lancamento = Assert.Single(resgate.Lancamentos);
            Assert.Equal((-200m, SettingsEnum.TipoPontucacao.Resgate, SettingsEnum.Parceiros.TRAY), (lancamento.Pontos, lancamento.Tipo, lancamento.Parceiro));
            var premioCupom = Assert.Single(resgate.Cupons);
            Assert.Equal((codigo, tipoCupom, 15m, premioId, Guid.Parse(resgate.Membro.Id)), (premioCupom.Codigo, premioCupom.Tipo, premioCupom.Valor, premioCupom.PremioId, premioCupom.MembroId.Value));
        }

        [Theory]
        [InlineData("saldo", "Desculpe, ocorreu algum erro, tente novamente.")]
        [InlineData("sem-integracao", "Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.")]
        [InlineData("sem-produto", "Nenhum prêmio encontrado.")]
        [InlineData("sem-premio", "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio")]
        public void A_redemption_that_cannot_be_made_records_nothing(string caso, string mensagem)
        {
            var resgate = new Resgate(saldo: caso == "saldo" ? 150 : 500);
            if (caso != "sem-integracao")
                resgate.Integracao(Settings.GrupoParceiroTrayId, _codigo, _endereco);
            var premioId = caso == "sem-premio" ? Guid.NewGuid() : resgate.Premio(caso == "sem-produto" ? "other" : "fixed", 200, 15, caso == "sem-produto" ? "SKU-X" : null);

            var erro = Assert.Throws<Exception>(() => resgate.Get<ITrayService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, resgate.Membro));

            Assert.Equal(mensagem, erro.Message);
            Assert.Empty(resgate.Lancamentos);
            Assert.Empty(resgate.Cupons);
        }

        [Fact]
        public void Orders_are_read_by_page_and_their_statuses_across_pages()
        {
            for (var i = 1; i <= 35; i++)
                PartnerStore.Add("Tray", Key, "orders", new DataOrderTrayModels { Id = i.ToString(), Total = i + ".90", OrderStatus = new Domain.ViewModels.OrderStatusOrderModels { Id = (i % 3).ToString(), Status = "s" + i % 3 } });
            var tray = new Wiring().Get<ITrayService>();

            var pagina = tray.OrderFilter(Parametro(2));
            var status = tray.OrderFilterStatus(Parametro(1));

            Assert.Equal(35, pagina.TotalRegistros);
            Assert.Equal(new[] { "31 31.90 1", "32 32.90 2", "33 33.90 0", "34 34.90 1", "35 35.90 2" }, pagina.Orders.Select(o => $"{o.Id} {o.Total} {o.OrderStatus.Id}"));
            Assert.Equal(new[] { "1", "2", "0" }, status.OrdersStatus.Select(s => s.OrderStatus.Id));
        }

        [Fact]
        public void A_shop_logs_in_with_its_code_and_shows_its_registration()
        {
            PartnerStore.Add("Tray", Key, "info", new InfoModels { Id = "9001", CompanyName = "Loja da Ana", Cnpj = "11222333000181", City = "Recife" });
            var tray = new Wiring().Get<ITrayParceiroService>();

            var login = tray.Login(_endereco, _codigo);
            var recusado = tray.Login(_endereco, "outro-codigo");
            var info = tray.Obter(_endereco, _codigo);

            Assert.Equal((_endereco, "9001"), (login.ApiHost, login.StoreId));
            Assert.False(string.IsNullOrEmpty(login.AccessToken) || string.IsNullOrEmpty(login.RefreshToken));
            Assert.Null(recusado.AccessToken);
            Assert.Equal(("9001", "Loja da Ana", "11222333000181", "Recife"), (info.Id, info.CompanyName, info.Cnpj, info.City));
        }
    }
}
