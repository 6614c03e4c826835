/*
 * Tests the referral flow. A shop first saves referral settings through LojaIndicacaoService.
 * MembroIndicacaoService then takes each referral, checks those settings and the partner
 * integration, and has MembroIndicacaoCupomService create a coupon on the Ecom platform. Every
 * repository is a Moq mock: its Adicionar callback appends to an in-memory list and its Obter
 * lambda reads the last match back, so the assertions inspect `_configuracoes`, `_cupons` and
 * `_indicacoes` directly. xUnit builds a new instance per test, so each test gets fresh lists and
 * its own registered shop key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Parceiro;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.ResourceManager;
using Moq;
using Xunit;
using Ecom = LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services;
using Kruzer = LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Services;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class IndicacaoTests
    {
        /// <summary>
        /// Culture code sent as Language on every request; the resource extension methods called on
        /// it, such as IndicadoSucesso(), give the expected message text for the same culture.
        /// </summary>
        private const string Pt = "pt-br";
        private readonly Guid _loja = Guid.NewGuid();
        /// <summary>
        /// A unique ApiKey per instance, so coupons listed from PartnerStore for this key can only
        /// come from this test.
        /// </summary>
        private readonly string _lojaEcom = "ecom-" + Guid.NewGuid().ToString("N");
        private readonly List<LojaIndicacaoPostgreSql> _configuracoes = new List<LojaIndicacaoPostgreSql>();
        private readonly List<MembroIndicacaoCupomPostgreSql> _cupons = new List<MembroIndicacaoCupomPostgreSql>();
        private readonly List<MembroIndicacaoPostgreSql> _indicacoes = new List<MembroIndicacaoPostgreSql>();
        /// <summary>
        /// Kept as a field so ScoringAReferralKeysItByTheOrder can add a Pontuar setup after
        /// Servicos() has configured Adicionar.
        /// </summary>
        private readonly Mock<IMembroIndicacaoRepository> _indicacaoRepositorio = new Mock<IMembroIndicacaoRepository>();
        /// <summary>
        /// Not readonly: the integration mock reads this field each time it is called, so a test
        /// can null it after building the services.
        /// </summary>
        private IntegracaoPostgreSql _integracao;

        public IndicacaoTests()
        {
            // Registers the ApiKey as an Ecom shop in PartnerStore, so the Ecom coupon service has
            // a shop to write to and the tests can list its coupons afterwards.
            PartnerStore.RegisterShop("Ecom", _lojaEcom);
            _integracao = new IntegracaoPostgreSql
            {
                MembroPaiId = _loja, GrupoParceiroId = Settings.GrupoParceiroEcomPlusId, Ativo = true, ApiKey = _lojaEcom, Dominio = "https://loja.test", Acumulativo = false
            };
        }

        /// <summary>
        /// Builds the real services over the mocked repositories. The same LojaIndicacaoService and
        /// IntegracaoService instances are shared, so settings added through Loja are the ones the
        /// referral and coupon services read.
        /// </summary>
        private (LojaIndicacaoService Loja, MembroIndicacaoCupomService Cupons, MembroIndicacaoService Indicacoes) Servicos()
        {
            var lojaRepositorio = new Mock<ILojaIndicacaoRepository>();
            lojaRepositorio.Setup(x => x.Adicionar(It.IsAny<LojaIndicacaoPostgreSql>())).Callback<LojaIndicacaoPostgreSql>(_configuracoes.Add);
            // Settings are matched by shop only, and LastOrDefault makes the most recently added
            // settings win.
            lojaRepositorio.Setup(x => x.Obter(It.IsAny<LojaIndicacaoPostgreSql>()))
                .Returns((LojaIndicacaoPostgreSql f) => _configuracoes.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId));
            var cupomRepositorio = new Mock<IMembroIndicacaoCupomRepository>();
            cupomRepositorio.Setup(x => x.Adicionar(It.IsAny<MembroIndicacaoCupomPostgreSql>())).Callback<MembroIndicacaoCupomPostgreSql>(_cupons.Add);
            // A coupon record is found by shop plus document, which is the pair the referral code
            // looks up.
            cupomRepositorio.Setup(x => x.Obter(It.IsAny<MembroIndicacaoCupomPostgreSql>()))
                .Returns((MembroIndicacaoCupomPostgreSql f) => _cupons.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Documento == f.Documento));
            _indicacaoRepositorio.Setup(x => x.Adicionar(It.IsAny<MembroIndicacaoPostgreSql>())).Callback<MembroIndicacaoPostgreSql>(_indicacoes.Add);
            var integracaoRepositorio = new Mock<IIntegracaoRepository>();
            // Returns the integration only when both shop and partner group match. With
            // `_integracao` null, `f.MembroPaiId == null` is false, so the `&&` short-circuits
            // before `_integracao.GrupoParceiroId` is read.
            integracaoRepositorio.Setup(x => x.Obter(It.IsAny<IntegracaoPostgreSql>()))
                .Returns((IntegracaoPostgreSql f) => f.MembroPaiId == _integracao?.MembroPaiId && f.GrupoParceiroId == _integracao.GrupoParceiroId ? _integracao : null);

            var integracao = new IntegracaoService(integracaoRepositorio.Object);
            var loja = new LojaIndicacaoService(lojaRepositorio.Object);
            // The coupon service receives both a Kruzer and an EcomPlus partner service. The
            // referrals here name the Ecom partner group, and the assertions find their coupons in
            // the Ecom store.
            var parceiros = new List<IParceiroService>
            {
                new KruzerService(new Kruzer.CupomService()),
                new EcomPlusService(new EcomPlusParceiroService(new Ecom.CupomService(), new Ecom.PedidoService(), new Ecom.ClienteService()))
            };
            var cupons = new MembroIndicacaoCupomService(cupomRepositorio.Object, integracao, parceiros, loja,
                new PromocaoVtexService(new Mock<IPromocaoVtexRepository>().Object));
            // The referral service gets the same integration, coupon and settings services, so a
            // referral travels through the whole chain in one call.
            return (loja, cupons, new MembroIndicacaoService(_indicacaoRepositorio.Object, integracao, cupons, loja));
        }

        /// <summary>
        /// Active settings with one range tier. CouponType 1 with CouponValue 10 is what the first
        /// test expects to see on the platform as a percentage discount of 10.
        /// </summary>
        private void ConfigurarIndicacao(LojaIndicacaoService loja, bool ativa = true) => loja.Adicionar(new LojaIndicacaoViewModel
        {
            StoreId = _loja,
            Active = ativa,
            AccountManager = "dono@loja.test",
            EmailMessage = "Ganhe 10% na primeira compra",
            Settings = new ConfiguracaoLojaIndicacaoViewModel
            {
                GenerateCoupon = true,
                CouponType = 1,
                CouponValue = 10,
                SendEmail = true,
                SendSms = false,
                Range = { new RangeLojaIndicacaoViewModel { Order = 1, Total = 1, Points = 100, Active = true, Description = "Primeira indicação" } }
            }
        });

        /// <summary>
        /// No Email or Cellphone is set, so callers add the contact for the channel. The formatted
        /// Document is expected to be stored as digits only, "12345678909".
        /// </summary>
        private MembroIndicacaoViewModel Indicacao(string tipo) => new MembroIndicacaoViewModel
        {
            StoreId = _loja,
            PartnerId = Settings.GrupoParceiroEcomPlusId,
            Document = "123.456.789-09",
            Type = tipo,
            AccountManager = "123.456.789-09",
            Language = Pt
        };

        /// <summary>
        /// Reads a string property by reflection because the result of Adicionar is handled as a
        /// plain object.
        /// </summary>
        private static string Propriedade(object resposta, string nome) => (string)resposta.GetType().GetProperty(nome).GetValue(resposta);

        [Fact]
        public void AMemberRefersFriendsEachReferralCarriesACouponCreatedOnTheShopPlatform()
        {
            var (loja, _, indicacoes) = Servicos();
            ConfigurarIndicacao(loja);
            // "Email" is capitalised and "sms" is lower case; the assertion below expects both
            // stored as "email" and "sms". The email address and phone are likewise expected to be
            // lower-cased and stripped to digits.
            var porEmail = Indicacao("Email");
            porEmail.Email = "Amiga@Exemplo.test";
            var porSms = Indicacao("sms");
            porSms.Cellphone = "(11) 98888-7777";

            object respostaEmail = indicacoes.Adicionar(porEmail);
            indicacoes.Adicionar(porSms);

            Assert.Equal(new[] { "email", "sms" }, _indicacoes.Select(x => x.Tipo));
            Assert.Equal("amiga@exemplo.test", _indicacoes[0].Email);
            Assert.Equal("11988887777", _indicacoes[1].Celular);
            // Only the email referral is left with ComunicadoEnviado false; the sms one is stored
            // as already sent.
            Assert.False(_indicacoes[0].ComunicadoEnviado);
            Assert.True(_indicacoes[1].ComunicadoEnviado);
            Assert.All(_indicacoes, x => Assert.Equal("12345678909", x.Documento));

            // The coupon names on the platform must equal the referral codes, in the same order as
            // the referrals.
            var cuponsNaLoja = PartnerStore.List<CupomModels>("Ecom", _lojaEcom, "coupons");
            Assert.Equal(_indicacoes.Select(x => x.Cupom), cuponsNaLoja.Select(x => x.ValueName));
            Assert.All(cuponsNaLoja, x => Assert.Equal(("percentage", 10m), (x.Coupon.Discount.Type, x.Coupon.Discount.Value)));
            Assert.All(_indicacoes, x => Assert.StartsWith("indi", x.Cupom));
            // The coupon record is compared after ToLowerInvariant, so its casing may differ from
            // the lower-case referral code.
            Assert.Contains(_cupons, x => x.Ativo && x.ParceiroId == Settings.GrupoParceiroEcomPlusId && x.Cupom.ToLowerInvariant() == _indicacoes[0].Cupom);

            var cupom = _indicacoes[0].Cupom;
            // The referral URL is the integration Dominio with the coupon code in both
            // utm_campaign and utm_source.
            Assert.Equal($"https://loja.test?utm_campaign=fid-ind-{cupom}&utm_source=fid-ind-{cupom}", Propriedade(respostaEmail, "UrlReferral"));
            Assert.Equal(Pt.IndicadoSucesso(), Propriedade(respostaEmail, "message"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NoReferralIsTakenWithoutActiveReferralSettings(bool configurada)
        {
            var (loja, _, indicacoes) = Servicos();
            // The false case has no settings at all; the true case has inactive settings. Both
            // must give RegraIndicacaoNaoConfig.
            if (configurada) ConfigurarIndicacao(loja, ativa: false);
            var indicacao = Indicacao("email");
            indicacao.Email = "amiga@exemplo.test";

            var erro = Assert.Throws<Exception>(() => indicacoes.Adicionar(indicacao));

            Assert.Equal(Pt.RegraIndicacaoNaoConfig(), erro.Message);
            Assert.Empty(_indicacoes);
        }

        [Fact]
        public void NoReferralCouponIsCreatedWithoutThePartnerIntegration()
        {
            var (loja, _, indicacoes) = Servicos();
            ConfigurarIndicacao(loja);
            // Set after Servicos(), which still works because the mock lambda reads the field when
            // the referral asks for the integration.
            _integracao = null;
            var indicacao = Indicacao("email");
            indicacao.Email = "amiga@exemplo.test";

            var erro = Assert.Throws<Exception>(() => indicacoes.Adicionar(indicacao));

            Assert.Equal(Pt.IntegracaoNaoConfigParceiro(), erro.Message);
            // No coupon may reach the platform when the integration lookup fails.
            Assert.Empty(PartnerStore.List<CupomModels>("Ecom", _lojaEcom, "coupons"));
            Assert.Empty(_indicacoes);
        }

        [Fact]
        public void AReferralCouponNeedsThePartner()
        {
            var (_, cupons, _) = Servicos();

            // The coupon service is called directly with no PartnerId, which must be rejected
            // before anything is stored.
            var erro = Assert.Throws<Exception>(() => cupons.Adicionar(new MembroIndicacaoCupomViewModel
            {
                StoreId = _loja, Document = "123.456.789-09", AccountManager = "x", Language = Pt
            }));

            Assert.Equal(Pt.InformeParceiroId(), erro.Message);
            Assert.Empty(_cupons);
        }

        [Theory]
        [InlineData("email", "Email")]
        [InlineData("whatsapp", "WhatsApp")]
        [InlineData("telegram", "Tipo")]
        public void AReferralNeedsAKnownChannelAndItsContact(string tipo, string campo)
        {
            var (loja, _, indicacoes) = Servicos();
            ConfigurarIndicacao(loja);

            var erro = Assert.Throws<Exception>(() => indicacoes.Adicionar(Indicacao(tipo)));

            Assert.Contains(campo, erro.Message);
            Assert.Empty(_indicacoes);
        }

        [Fact]
        public void ScoringAReferralKeysItByTheOrder()
        {
            var (_, _, indicacoes) = Servicos();
            var id = Guid.NewGuid();
            var chaves = new List<string>();
            // The callback checks the id and flag on each call and collects the scoring key.
            _indicacaoRepositorio.Setup(x => x.Pontuar(It.IsAny<MembroIndicacaoPostgreSql>()))
                .Callback<MembroIndicacaoPostgreSql>(x => { Assert.True(x.Id == id && x.Pontuado); chaves.Add(x.ChavePontuacao); });

            // Both calls use the same referral id and differ only in OrderId.
            indicacoes.Pontuar(new MembroIndicacaoViewModel { Id = id, Punctuated = true, OrderId = "1001", AccountManager = "motor" });
            indicacoes.Pontuar(new MembroIndicacaoViewModel { Id = id, Punctuated = true, OrderId = "1002", AccountManager = "motor" });

            // Two distinct, non-empty keys show that the scoring key depends on the order, not
            // only on the referral id.
            Assert.Equal(2, chaves.Distinct().Count(x => !string.IsNullOrEmpty(x)));
        }
    }
}
