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

        [Fact]
        public void WooCommerce_adds_and_reads_coupons_and_lists_orders_of_a_status_since_a_date()
        {
            PartnerStore.RegisterShop("WooCommerce", _url + "|ck|cs");
            var pedidos = new[] { ("processing", -2), ("processing", -40), ("completed", -1), ("processing", -5) };
            foreach (var (status, dias) in pedidos)
                PartnerStore.Add("WooCommerce", _url + "|ck|cs", "orders", new Woo.Models.OrderModels { Id = PartnerStore.NextId(), Status = status, DateCreated = DateTime.Today.AddDays(dias) });
            var woo = Woo();

            var primeiro = woo.CouponAdd(_url, "cs", "ck", new { code = "VIP10", type = "percent", amount = "10" });
            woo.CouponAdd(_url, "cs", "ck", new { code = "FRETE", type = "fixed_cart", amount = "0" });

            Assert.True(woo.ValidApi(_url, "ck", "cs"));
            Assert.Equal("VIP10", woo.CouponById(_url, primeiro.Id.ToString(), "cs", "ck").Code);
            Assert.Equal(new[] { "VIP10", "FRETE" }, woo.CouponListarTodos(_url, "cs", "ck").Select(c => c.code));
            Assert.Equal(2, woo.PedidoListarTodos(_url, "processing", DateTime.Today.AddDays(-7), "cs", "ck").Count);
            Assert.Single(woo.PedidoListarTodos(_url, "cs", "ck", perPage: 2, offset: 3));
        }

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

        [Fact]
        public void Xtech_lists_orders_by_status_and_dates_and_updates_product_stock()
        {
            var chave = _url + "|api";
            PartnerStore.RegisterShop("Xtech", chave);
            var pedidos = new[] { ("1", "pago", -3, 100m), ("2", "aberto", -2, 50m), ("3", "pago", -20, 70m), ("4", "pago", -1, 30m) };
            foreach (var (id, status, dias, total) in pedidos)
                PartnerStore.Add("Xtech", chave, "orders", new Xt.Models.order { id = id, status = status, created_at = DateTime.Today.AddDays(dias), total = total });
            PartnerStore.Add("Xtech", chave, "products", new Xt.Models.ProductModels { id = 7, name = "Caneca", stock = 3 });
            PartnerStore.Add("Xtech", chave, "products", new Xt.Models.ProductModels { id = 8, name = "Copo", stock = 9 });
            var xtech = Xtech();

            Assert.Equal(new[] { 100m, 70m, 30m }, xtech.PedidoPorStatus(_url, "api", "pago").Select(p => p.OrderTotal));
            Assert.Equal(new[] { "1", "2" }, xtech.PedidoListarPedidoPor(_url, "api", DateTime.Today.AddDays(-5), DateTime.Today.AddDays(-2)).Select(p => p.order.id));
            Assert.Equal(new[] { "1", "4" }, xtech.Pedido(_url, "api", DateTime.Today.AddDays(-10), DateTime.Today, new[] { "pago" }).Select(p => p.order.id));
            Assert.True(xtech.ProdutoUpdateStock(_url, "api", new { id = 8, stock = 2 }));
            Assert.Equal(new[] { 3, 2 }, xtech.ProdutoListarTodos(_url, "api").Select(p => p.product.stock));
        }
    }
}
