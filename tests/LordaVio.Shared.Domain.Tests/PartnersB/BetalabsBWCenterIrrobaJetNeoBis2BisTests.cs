/*
 * Tests the Betalabs, BWCenter and JetNeo partner services, each built directly from its
 * platform's client services. The Betalabs and BWCenter tests register a shop key made of the shop
 * name and a token, then seed records in PartnerStore. They check both the coupons a service
 * creates and what it lists back, and how it reacts to missing fields or a wrong token. The JetNeo
 * tests instead drive coupon redemption through the point engine and a repository mock. They
 * verify that the points are debited, the shop coupon is redeemed and the member coupon is stored,
 * or that none of these happen when an input is missing or the balance is short.
 */
using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;
using Xunit;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using Bl = LordaVio.Shared.Data.Partners.Ecommerce.Betalabs;
using Bw = LordaVio.Shared.Data.Partners.Ecommerce.BWCenter;
using Jn = LordaVio.Shared.Data.Partners.Ecommerce.JetNeo;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class BetalabsBWCenterIrrobaJetNeoBis2BisTests
    {
        /// <summary>
        /// A unique shop name per test instance keeps keys in the static PartnerStore from
        /// overlapping between tests.
        /// </summary>
        private readonly string _loja = "loja" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Registers the key and hands it back, so a test can seed and read records under the exact
        /// key it registered.
        /// </summary>
        private string Registrar(string plataforma, string chave)
        {
            PartnerStore.RegisterShop(plataforma, chave);
            return chave;
        }

        #region Betalabs

        /// <summary>
        /// Builds a new service from new clients on every call; any shared state lives only in
        /// PartnerStore.
        /// </summary>
        private static BetalabsService Betalabs() => new BetalabsService(new Bl.Services.PedidoBetalabsService(), new Bl.Services.CupomBetalabsService(), new Bl.Services.ClienteBetalabsService());

        [Fact]
        public void Betalabs_creates_coupons_on_their_price_groups_and_lists_records_from_an_offset()
        {
            // The key is the shop and the token joined by a pipe, while the service receives them
            // as two separate arguments.
            var chave = Registrar("Betalabs", _loja + "|bl-token");
            foreach (var id in new[] { "o1", "o2", "o3" })
                PartnerStore.Add("Betalabs", chave, "orders", id);
            PartnerStore.Add("Betalabs", chave, "customers", "c1");
            var betalabs = Betalabs();

            // The fixed coupon is worth 30; the product coupon below targets sku-2.
            var fixo = betalabs.AdicionarCupomFixo("BLFIXO", 30, "Prêmio R$ 30", _loja, "bl-token").Data;
            betalabs.AdicionarCupomProduto("BLPROD", "sku-2", "Brinde", _loja, "bl-token");

            var grupos = PartnerStore.List<Bl.Models.GrupoPrecoAddBetalabsModels>("Betalabs", chave, "price-groups");
            // Each coupon adds one price group, in creation order: the fixed coupon an order
            // discount of fixed 30, the product coupon a product discount of 100 percent.
            Assert.Equal(new[] { ("order_discount", "fixed", 30m), ("product_discount", "percent", 100m) },
                grupos.Select(g => (g.type, g.order_discount.type, g.order_discount.discount)));
            Assert.Equal("sku-2", Assert.Single(PartnerStore.List<Bl.Models.GrupoPrecoProdutoAddBetalabsModels>("Betalabs", chave, "price-group-products")).product_id);
            // The fixed coupon is active, usable once, and expires together with its price group.
            Assert.Equal(("BLFIXO", 1, 1, grupos[0].valid_until), (fixo.code, fixo.active, fixo.max_use, fixo.valid_until));
            Assert.Equal(new[] { "BLFIXO", "BLPROD" }, betalabs.ListarCupom(_loja, "bl-token", 0).data.Select(c => c.code));
            // The last argument is an offset: starting from 1 skips o1 and returns o2 and o3.
            Assert.Equal(new object[] { "o2", "o3" }, betalabs.ListarPedido(_loja, "bl-token", 1).data);
            Assert.Single(betalabs.ListarCliente(_loja, "bl-token", 0).data);
            Assert.True(betalabs.ValidarApi(_loja, "bl-token"));
        }

        #endregion

        #region BWCenter

        private static BWCenterService BWCenter() => new BWCenterService(new Bw.Services.ClienteBWCenterService(), new Bw.Services.PedidoBWCenterService(), new Bw.Services.CupomBWCenterService());

        /// <summary>
        /// The defaults give a full filter with a document, page 1 and the registered token, so
        /// callers vary only the kind, the value or the token.
        /// </summary>
        private Bw.Models.FiltroModels Filtro(string tipo = null, decimal valor = 0, string token = "bw-token")
            => new Bw.Models.FiltroModels { Dominio = _loja, Token = token, Documento = "123.456.789-09", Tipo = tipo, Valor = valor, Pagina = 1 };

        [Fact]
        public void BWCenter_creates_a_percent_coupon_for_the_member_and_lists_orders_statuses_and_customers()
        {
            var chave = Registrar("BWCenter", _loja + "|bw-token");
            // Two of the three orders share "Pago", so the status list can show that repeats are
            // merged.
            foreach (var (id, status) in new[] { (1L, "Pago"), (2L, "Enviado"), (3L, "Pago") })
                PartnerStore.Add("BWCenter", chave, "orders", new Bw.Models.RegistroPedidoBWCenterModels { Id = id, Status = new Bw.Models.StatusPedidoBWCenterModels { Descricao = status } });
            PartnerStore.Add("BWCenter", chave, "customers", new Bw.Models.RegistroClienteBWCenterModels { Id = 8, CpfCnpj = "12345678909" });
            var bw = BWCenter();

            var cupom = bw.AdicionarCupom(Filtro("porcentagem", 12));

            // The code is expected to begin with 1234, the leading digits of the filter's
            // document.
            Assert.StartsWith("1234", cupom.Codigo);
            // A percent coupon fills Porcentagem with 12 and leaves Valor null, with status 1 and
            // the caller's token.
            Assert.Equal(("bw-token", 1, 12m, (decimal?)null), (cupom.Token, cupom.Status, cupom.Porcentagem, cupom.Valor));
            Assert.Equal(cupom.Codigo, Assert.Single(bw.ListarCupons(Filtro()).Registros).Codigo);
            Assert.Equal(new long[] { 1, 2, 3 }, bw.ListarPedidos(Filtro()).Registros.Select(p => p.Id));
            // "Pago" appears once even though two orders carry it, and the statuses keep
            // first-seen order.
            Assert.Equal(new[] { "Pago", "Enviado" }, bw.ListarStatus(Filtro()).Registros.Select(s => s.Descricao));
            Assert.Equal("12345678909", Assert.Single(bw.ListarClientes(Filtro()).Registros).CpfCnpj);
            // The same filter with the registered token passes validation.
            Assert.True(bw.ValidarApi(Filtro()));
        }

        /// <summary>
        /// Every case passes 25 as the value. "fixo" puts it in Valor, "porcentagem" puts it in
        /// Porcentagem and keeps the product id, and "frete" uses neither but sets FreteGratis to
        /// 2.
        /// </summary>
        [Theory]
        [InlineData("fixo", null, 25, null, 0)]
        [InlineData("frete", null, null, null, 2)]
        [InlineData("porcentagem", "sku-5", null, 25, 0)]
        public void BWCenter_coupon_value_follows_the_kind_and_the_product(string tipo, string produto, int? valor, int? porcentagem, int freteGratis)
        {
            Registrar("BWCenter", _loja + "|bw-token");

            var cupom = BWCenter().AdicionarCupom(Filtro(tipo, 25), produto);

            Assert.Equal(((decimal?)valor, (decimal?)porcentagem, freteGratis, produto), (cupom.Valor, cupom.Porcentagem, cupom.FreteGratis, cupom.IdProduto));
        }

        [Fact]
        public void BWCenter_coupon_asks_for_the_missing_fields_and_reports_an_invalid_token()
        {
            Registrar("BWCenter", _loja + "|bw-token");
            // Token is only whitespace and neither a document nor a kind is given, so the message
            // names all three.
            var vazio = new Bw.Models.FiltroModels { Dominio = _loja, Token = " " };

            var faltando = Assert.Throws<Exception>(() => BWCenter().AdicionarCupom(vazio));
            // The rest of the filter is complete, but this token was never registered.
            var tokenInvalido = Assert.Throws<Exception>(() => BWCenter().AdicionarCupom(Filtro("fixo", 10, "outro-token")));

            Assert.Equal("Informe os dados: CPF/CNPJ, Token, Tipo, para seguir.", faltando.Message);
            Assert.Equal("Desculpe, ocorreu algum erro: Token invalido!.", tokenInvalido.Message);
            // The same unregistered token also fails validation, without throwing.
            Assert.False(BWCenter().ValidarApi(Filtro(token: "outro-token")));
        }

        #endregion

        #region JetNeo

        /// <summary>
        /// The engine and the repository mock are per instance, so each Verify sees only calls made
        /// by the current test.
        /// </summary>
        private readonly LegacyEngine _engine = new LegacyEngine();
        private readonly Mock<ICupomLojaIntegradaRepository> _cupons = new Mock<ICupomLojaIntegradaRepository>();

        /// <summary>
        /// Besides its three platform clients, the service gets the engine's prize, point and
        /// prize-coupon services and the coupon repository mock.
        /// </summary>
        private JetNeoService JetNeo() => new JetNeoService(new Jn.Services.CustomerService(), new Jn.Services.OrderService(), new Jn.Services.ProductService(),
            _engine.PremioService, _engine.MotorDePontoService, _engine.PremioCupomService, _cupons.Object);

        [Fact]
        public void JetNeo_coupon_debits_the_prize_marks_the_shop_coupon_redeemed_and_keeps_the_member_coupon()
        {
            // The success path debits 200 points. The last argument, which the theory below names
            // saldo, is 260 here: above that cost.
            var premio = _engine.Premio(Settings.PremioCategoriaIdFixo, 200, 25, 260);
            var cupom = new Jn.Models.CupomLojaIntegradaResultViewModels { Id = Guid.NewGuid(), Code = "JET25" };
            var membro = new MembroCliente { Id = Guid.NewGuid().ToString() };
            var loja = Guid.NewGuid();

            // Redeems prize value 25 for the shop coupon, on behalf of the shop loja, the document
            // and the member.
            var resultado = JetNeo().Coupon(new MembroGrupo(), premio.Id, 25, cupom, loja, "12345678909", membro);

            Assert.Equal("JET25", resultado["code"]);
            // The debit is recorded as -200 points of type Resgate for JetNeo, with the shop as
            // MembroPaiId.
            _engine.Motor.Verify(x => x.Adicionar(It.Is<MotorDePonto>(m => m.Pontos == -200 && m.Parceiro == Parceiros.JetNeo && m.Tipo == TipoPontucacao.Resgate && m.MembroPaiId == loja)));
            // The shop coupon is marked redeemed with the flag true and the document passed twice.
            _cupons.Verify(x => x.Resgatar(loja, cupom.Id, true, "12345678909", "12345678909"));
            // The member keeps a coupon with the shop code, value 25 and type 2. MembroId is
            // parsed from the member's string id.
            _engine.PremioCupons.Verify(x => x.Adicionar(It.Is<PremioCupom>(c => c.Codigo == "JET25" && c.Valor == 25 && c.Tipo == 2
                && c.MembroId == Guid.Parse(membro.Id) && c.ComoUsar == Settings.TransacaoEfetuadoComSucesso)));
        }

        /// <summary>
        /// Each case breaks one condition: an empty coupon code, a null configuration, or a balance
        /// of 199 against the 200-point cost.
        /// </summary>
        [Theory]
        [InlineData(true, true, 500)]
        [InlineData(false, false, 500)]
        [InlineData(false, true, 199)]
        public void JetNeo_coupon_without_a_code_a_configuration_or_the_balance_redeems_nothing(bool semCodigo, bool comConfiguracao, int saldo)
        {
            var premio = _engine.Premio(Settings.PremioCategoriaIdFixo, 200, 25, saldo);
            var cupom = new Jn.Models.CupomLojaIntegradaResultViewModels { Id = Guid.NewGuid(), Code = semCodigo ? "" : "JET25" };

            Assert.Throws<Exception>(() => JetNeo().Coupon(comConfiguracao ? new MembroGrupo() : null, premio.Id, 25, cupom, Guid.NewGuid(), "12345678909",
                new MembroCliente { Id = Guid.NewGuid().ToString() }));

            // After the throw, neither the shop coupon nor the member coupon may have been
            // touched.
            _cupons.Verify(x => x.Resgatar(It.IsAny<Guid>(), It.IsAny<Guid>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<string>()), Times.Never);
            _engine.PremioCupons.Verify(x => x.Adicionar(It.IsAny<PremioCupom>()), Times.Never);
        }

        #endregion
    }
}
