using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;
using Xunit;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using Woo = LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce;
using Xt = LordaVio.Shared.Data.Partners.Ecommerce.Xtech;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class WooCommerceXtechTests
    {
        private readonly LegacyEngine _engine = new LegacyEngine();
        private readonly string _url = "https://loja-" + Guid.NewGuid().ToString("N") + ".test";
        private readonly MembroCliente _membro = new MembroCliente { Id = Guid.NewGuid().ToString() };

        private WooCommerceService Woo() => new WooCommerceService(new Woo.Services.ClienteService(), new Woo.Services.CouponService(),
            new Woo.Services.PedidoService(), _engine.PremioService, _engine.MotorDePontoService, _engine.PremioCupomService);

        private XtechService Xtech() => new XtechService(new Xt.Services.ClienteService(), new Xt.Services.CupomService(),
            new Xt.Services.PedidoService(), new Xt.Services.ProdutoService(), _engine.PremioService, _engine.MotorDePontoService, _engine.PremioCupomService);

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WooCommerce_coupon_refuses_a_missing_or_unnamed_prize_before_calling_the_shop(bool premioSemNome)
        {
            var premio = _engine.Premio(Settings.PremioCategoriaIdFixo, 100, 20, 500);
            premio.Nome = premioSemNome ? " " : premio.Nome;
            var awardId = premioSemNome ? premio.Id : Guid.NewGuid();

            var ex = Assert.Throws<Exception>(() => Woo().Coupon(awardId, "12345678909", Guid.NewGuid(), _url, "cs", "ck", _membro));

            Assert.Contains("saldo é insuficiente", ex.Message);
            _engine.Motor.Verify(x => x.Adicionar(It.IsAny<MotorDePonto>()), Times.Never);
        }

        [Fact]
        public void Xtech_coupon_creates_the_discount_on_the_shop_debits_the_prize_and_keeps_the_member_coupon()
        {
            PartnerStore.RegisterShop("Xtech", _url + "|api");
            var premio = _engine.Premio(Settings.PremioCategoriaIdPorcentagem, 120, 15.9m, 500);
            var loja = Guid.NewGuid();

            var codigo = Xtech().Coupon(premio.Id, "123.456.789-09", loja, _url, "api", _membro)["code"];

            Assert.StartsWith("1234", codigo);
            var cupom = Assert.Single(Xtech().CupomListarTodos(_url, "api")).coupon;
            Assert.Equal((codigo, "price", "percent", "15"), (cupom.code, cupom.reduction_target, cupom.reduction_type, cupom.reduction_amount));
            _engine.Motor.Verify(x => x.Adicionar(It.Is<MotorDePonto>(m => m.Pontos == -120 && m.Tipo == TipoPontucacao.Resgate
                && m.Parceiro == Parceiros.Xtech && m.MembroPaiId == loja && m.DescricaoCurta == premio.Nome)));
            _engine.PremioCupons.Verify(x => x.Adicionar(It.Is<PremioCupom>(c => c.Codigo == codigo && c.Tipo == 1 && c.TipoDescricao == "Desconto (%)"
                && c.Valor == 15.9m && c.PremioId == premio.Id && c.MembroId == Guid.Parse(_membro.Id))));
        }

        [Theory]
        [InlineData(true, "price", "fixed", "20", 2)]
        [InlineData(false, "shipping", "shipping", null, 3)]
        public void Xtech_coupon_kind_follows_the_prize_category_and_the_free_shipping_choice(bool isCoupon, string alvo, string tipo, string valor, int tipoCupom)
        {
            PartnerStore.RegisterShop("Xtech", _url + "|api");
            var premio = _engine.Premio(Settings.PremioCategoriaIdFixo, 50, 20.5m, 50);

            Xtech().Coupon(premio.Id, "12345678909", Guid.NewGuid(), _url, "api", _membro, isCoupon);

            var cupom = Assert.Single(Xtech().CupomListarTodos(_url, "api")).coupon;
            Assert.Equal((alvo, tipo, valor), (cupom.reduction_target, cupom.reduction_type, cupom.reduction_amount));
            _engine.PremioCupons.Verify(x => x.Adicionar(It.Is<PremioCupom>(c => c.Codigo == cupom.code && c.Tipo == tipoCupom)));
        }

        [Fact]
        public void Xtech_coupon_without_balance_for_the_prize_fails_and_keeps_no_member_coupon()
        {
            PartnerStore.RegisterShop("Xtech", _url + "|api");
            var premio = _engine.Premio(Settings.PremioCategoriaIdFixo, 300, 20, 299);

            var ex = Assert.Throws<Exception>(() => Xtech().Coupon(premio.Id, "12345678909", Guid.NewGuid(), _url, "api", _membro));

            Assert.Equal("Desculpe, ocorreu algum erro, tente novamente.", ex.Message);
            _engine.Motor.Verify(x => x.Adicionar(It.IsAny<MotorDePonto>()), Times.Never);
            _engine.PremioCupons.Verify(x => x.Adicionar(It.IsAny<PremioCupom>()), Times.Never);
        }
    }
}
