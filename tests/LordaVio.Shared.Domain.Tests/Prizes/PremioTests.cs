/*
 * Tests prizes. The application PremioService works over a mocked Postgres repository, a mocked
 * integration repository, rules built by Wiring.Regras with a conversion percentage, and the feed
 * reader from Feeds.Leitor. The tests cover importing a catalogue feed, adding and editing a prize
 * with an image stored under the CDN path, cashback prizes, listing for redemption, looking up an
 * active prize, and moving legacy prizes from SQL to Postgres through the Services PremioService.
 * The aliases in the usings tell apart the two IPremioRepository interfaces and the two
 * PremioService classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Newtonsoft.Json;
using Xunit;
using IPremioRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.IPremioRepository;
using IPremioSqlRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Sql.IPremioRepository;
using PremioService = LordaVio.Shared.Domain.Application.PremioService;
using PremioLegadoService = LordaVio.Shared.Domain.Services.PremioService;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class PremioTests
    {
        private readonly Guid _loja = Guid.NewGuid();
        /// <summary>
        /// Tray partner group; the integration mock answers only for this shop and this group.
        /// </summary>
        private readonly Guid _grupoParceiro = Settings.GrupoParceiroTrayId;
        private readonly List<PremioPostgreSql> _guardados = new List<PremioPostgreSql>();
        private readonly Mock<IPremioRepository> _repositorio = new Mock<IPremioRepository>();
        /// <summary>
        /// Read by the integration mock each time it is called, so a test can set it after
        /// Servico().
        /// </summary>
        private IntegracaoPostgreSql _integracao;

        /// <summary>
        /// Sets up the shared repository mock: Adicionar appends to `_guardados`, and ObterId finds
        /// a stored prize by id and shop.
        /// </summary>
        private PremioService Servico(decimal conversao = 1.5m)
        {
            _repositorio.Setup(x => x.Adicionar(It.IsAny<PremioPostgreSql>())).Callback<PremioPostgreSql>(_guardados.Add);
            // Lets an edit find the prize stored by an earlier Adicionar; the edit test relies on
            // this.
            _repositorio.Setup(x => x.ObterId(It.IsAny<PremioPostgreSql>()))
                .Returns((PremioPostgreSql f) => _guardados.LastOrDefault(x => x.Id == f.Id && x.MembroPaiId == f.MembroPaiId));
            var integracoes = new Mock<IIntegracaoRepository>();
            integracoes.Setup(x => x.Obter(It.IsAny<IntegracaoPostgreSql>()))
                .Returns((IntegracaoPostgreSql f) => f.MembroPaiId == _loja && f.GrupoParceiroId == _grupoParceiro ? _integracao : null);
            return new PremioService(_repositorio.Object, integracoes.Object,
                Wiring.Regras(new RegrasFidelidadePostgreSql { PorcentagemDeConversao = conversao }), Feeds.Leitor());
        }

        /// <summary>
        /// An active integration carrying the given XML, with Presente true and the products to
        /// import taken from Feeds.
        /// </summary>
        private IntegracaoPostgreSql Integracao(string xml) => new IntegracaoPostgreSql
        {
            MembroPaiId = _loja, GrupoParceiroId = _grupoParceiro, Ativo = true, XmlProduto = xml, ProdutoACadastrar = Feeds.ProdutosACadastrar, Presente = true
        };

        [Fact]
        public void TheShopCatalogueIsImportedFromItsGoogleShoppingFeed()
        {
            var servico = Servico();
            _integracao = Integracao(Feeds.Escrever(Feeds.Rss, Feeds.Catalogo));
            // Rules for the ADM app, built with the same 1.5 conversion used by Servico().
            var regras = Wiring.Regras(new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1.5m })
                .Obter(new RegraViewModel { StoreId = _loja, App = SettingsEnum.App.ADM });

            // LerXml turns the feed into prize view models; each is then stored through
            // AdicionarPremioXml with those rules.
            foreach (var premio in servico.LerXml(_loja, _grupoParceiro))
                servico.AdicionarPremioXml(premio, regras);

            Assert.Equal(new[] { "Camiseta Básica", "Calça Jeans" }, _guardados.Select(x => x.Nome));
            Assert.Equal(new[] { "CAM-001", "CAL-002" }, _guardados.Select(x => x.CodigoProduto));
            Assert.Equal(new[] { 3327m, 8000m }, _guardados.Select(x => x.Pontos));
            // The second product has no image and gets Settings.SemImagem.
            Assert.Equal(new[] { "https://loja.test/img/camiseta.jpg", Settings.SemImagem }, _guardados.Select(x => x.Imagem));
            // Every imported prize is active, a gift, hidden, in the Outros category, and
            // registered under the shop id as text.
            Assert.All(_guardados, x => Assert.True(x.Ativo && x.Presente && !x.Visivel && x.MembroPaiId == _loja
                && x.PremioCategoriaId == Settings.PremioCategoriaIdOutros && x.ResponsavelCadastro == _loja.ToString()));
        }

        [Theory]
        [InlineData(false, "Integração não configurada")]
        [InlineData(true, "XML inválido")]
        public void AFeedIsReadOnlyFromAConfiguredIntegrationWithAnXml(bool integrada, string mensagem)
        {
            var servico = Servico();
            // With no integration, LerXml reports "Integração não configurada". With an XML of
            // only whitespace, it reports "XML inválido".
            _integracao = integrada ? Integracao(" ") : null;

            Assert.Equal(mensagem, Assert.Throws<Exception>(() => servico.LerXml(_loja, _grupoParceiro)).Message);
        }

        [Fact]
        public void AFeedPrizeIsStoredOnlyUnderABasicRuleAndWithAName()
        {
            var servico = Servico();
            var premio = new PremioViewModel { StoreId = _loja, Name = "Camiseta", Price = "49.90 BRL", AccountManager = "x" };

            // Rules without Regras raise "Regra básica não configurada".
            var erro = Assert.Throws<Exception>(() => servico.AdicionarPremioXml(premio, new RegrasPostgreSql()));
            // Valid rules but no Name: this call throws nothing, yet nothing is stored either.
            servico.AdicionarPremioXml(new PremioViewModel { StoreId = _loja, Price = "10.00 BRL", AccountManager = "x" },
                new RegrasPostgreSql { Regras = new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1.5m } });

            Assert.Equal("Regra básica não configurada", erro.Message);
            Assert.Empty(_guardados);
        }

        [Fact]
        public void AShopAddsAPrizeWithItsGridAndImageThenEditsIt()
        {
            var servico = Servico();
            // These bytes are sent as base64 with a jpg extension; the test later reads the CDN
            // file back and expects the same bytes.
            var imagem = new byte[] { 255, 216, 255, 224, 9, 8, 7 };
            var premio = new PremioViewModel
            {
                StoreId = _loja, Name = "Vale-presente", Point = 500, CategoryAwardId = Settings.PremioCategoriaIdFixo, Coupon = true, ValueCoupon = 25,
                AccountManager = "dono@loja.test", Image = Convert.ToBase64String(imagem), Extension = "jpg",
                Grid = new[] { new GradePremioViewModel { Name = "Tamanho", Type = "select", Active = true, Variable = new[] { new VariavelGradePremioViewModel { Name = "P", Value = "p", Active = true } } } }
            };

            servico.Adicionar(premio);
            // Setting the stored Id makes the second Adicionar an edit. ObterId returns the first
            // stored object and Adicionar appends it again, so the list holds the same instance
            // twice.
            premio.Id = _guardados[0].Id;
            premio.Name = "Vale-presente R$ 25";
            premio.Point = 450;
            // A null Image on edit keeps the image uploaded by the first call.
            premio.Image = null;
            servico.Adicionar(premio);

            Assert.Equal(2, _guardados.Count);
            var editado = _guardados[1];
            Assert.Same(_guardados[0], editado);
            Assert.Equal(("Vale-presente R$ 25", 450m, "dono@loja.test"), (editado.Nome, editado.Pontos, editado.ResponsavelAlteracao));
            // The image URL is under the CDN's files/production/{shop}/award/ path.
            Assert.StartsWith($"{Wiring.Cdn}files/production/{_loja}/award/", editado.Imagem);
            Assert.Equal(imagem, Wiring.ArquivoNoCdn(editado.Imagem));
            // The grid is kept as JSON in Grade and must round-trip with its variable.
            var grade = JsonConvert.DeserializeObject<List<GradePremioPostgreSql>>(editado.Grade);
            Assert.Equal(("Tamanho", "P"), (grade.Single().Nome, grade.Single().Variavel.Single().Nome));
        }

        [Theory]
        [InlineData("", 100, "Nome")]
        [InlineData("Caneca", 0, "Pontos")]
        public void APrizeNeedsANameAndPoints(string nome, int pontos, string campo)
        {
            var servico = Servico();

            var erro = Assert.Throws<Exception>(() => servico.Adicionar(new PremioViewModel
            {
                StoreId = _loja, Name = nome, Point = pontos, CategoryAwardId = Settings.PremioCategoriaIdProduto, AccountManager = "x"
            }));

            Assert.Contains(campo, erro.Message);
            Assert.Empty(_guardados);
        }

        [Fact]
        public void ACashbackPrizeIsAHiddenCouponOfTheCashbackCategory()
        {
            var servico = Servico();

            // AdicionarCashback returns the new prize id. The prize is stored as a hidden,
            // unfeatured coupon in the cashback category, with ValorCupom 10 and an empty JSON
            // grid.
            var id = servico.AdicionarCashback(new PremioViewModel { StoreId = _loja, Name = "Cashback", Point = 100, ValueCoupon = 10, AccountManager = "x" });

            var guardado = Assert.Single(_guardados);
            Assert.Equal(id, guardado.Id);
            Assert.True(guardado.Ativo && guardado.Cupom && !guardado.Visivel && !guardado.EmDestaque);
            Assert.Equal((Settings.PremioCategoriaIdCashback, 10m, "[]"), (guardado.PremioCategoriaId, guardado.ValorCupom, guardado.Grade));
        }

        [Fact]
        public void PrizesForRedemptionComeWithTheirGridADefaultImageAndAtMostAHundredAPage()
        {
            var servico = Servico();
            var comGrade = new PremioPostgreSql { Nome = "Caneca", Imagem = "https://loja.test/caneca.png", Grade = "[{\"Name\":\"Cor\"}]" };
            var semImagem = new PremioPostgreSql { Nome = "Cupom 10%" };
            // The matcher only accepts Limit 100 and Nivel 2. The request below asks for 500, so
            // getting both prizes back shows the service capped the page at 100.
            _repositorio.Setup(x => x.ListarParaResgate(It.Is<PremioPostgreSql>(f => f.MembroPaiId == _loja && f.Limit == 100 && f.Nivel == 2)))
                .Returns(new[] { comGrade, semImagem });

            var resultado = servico.ListarParaResgate(new PremioViewModel { StoreId = _loja, Level = 2, Limit = 500 });

            Assert.Equal(2, resultado.Returned);
            // The service fills GradeResultado on the returned entity from its Grade JSON.
            Assert.Equal("Cor", comGrade.GradeResultado.Single().Nome);
            // A prize without an image gets the CDN promotion svg.
            Assert.Equal(Wiring.Cdn + "files/production/full/fidelidade/assets/discount/svg/024-promotion.svg", semImagem.Imagem);
        }

        [Fact]
        public void AnActivePrizeWithoutSkuIsRedeemedByItsProductCode()
        {
            var servico = Servico();
            var id = Guid.NewGuid();
            // The prize has no Sku, so ObterAtivoPor is expected to use CodigoProduto as the Sku.
            _repositorio.Setup(x => x.ObterAtivoPor(It.Is<PremioPostgreSql>(f => f.Id == id && f.MembroPaiId == _loja)))
                .Returns(new PremioPostgreSql { Id = id, CodigoProduto = "CAM-001" });

            Assert.Equal("CAM-001", servico.ObterAtivoPor(new PremioViewModel { Id = id, StoreId = _loja }).Sku);
            // An unknown id doesn't match the setup, the mock returns null, and the service
            // returns null too.
            Assert.Null(servico.ObterAtivoPor(new PremioViewModel { Id = Guid.NewGuid(), StoreId = _loja }));
        }

        [Fact]
        public void LegacyPrizesWithANameMoveToPostgresHiddenWhenRedeemedAtCheckout()
        {
            var sql = new Mock<IPremioSqlRepository>();
            // Three legacy prizes: one product, one checkout-discount coupon, and one whose name
            // is only whitespace, which is not migrated.
            sql.Setup(x => x.Listar()).Returns(new[]
            {
                new Premio { Id = Guid.NewGuid(), MembroPaiId = _loja, Nome = "Caneca", Pontos = 300, UrlImagem = "https://img.test/", Imagem = "caneca.png", Ativo = true, PremioCategoriaId = Settings.PremioCategoriaIdProduto },
                new Premio { Id = Guid.NewGuid(), MembroPaiId = _loja, Nome = "Desconto resgate no checkout", Pontos = 100, Cupom = true, ValorCupom = 5 },
                new Premio { Id = Guid.NewGuid(), MembroPaiId = _loja, Nome = " " }
            });
            // Only Adicionar is needed here, because the migration just writes to Postgres.
            _repositorio.Setup(x => x.Adicionar(It.IsAny<PremioPostgreSql>())).Callback<PremioPostgreSql>(_guardados.Add);

            new PremioLegadoService(sql.Object, _repositorio.Object).MigrarSqlParaPostgre();

            Assert.Equal(new[] { "Caneca", "Desconto resgate no checkout" }, _guardados.Select(x => x.Nome));
            // The product stays visible; the prize named "Desconto resgate no checkout" is moved
            // as hidden.
            Assert.Equal(new[] { true, false }, _guardados.Select(x => x.Visivel));
            // The migrated image is UrlImagem followed by Imagem.
            Assert.Equal("https://img.test/caneca.png", _guardados[0].Imagem);
            Assert.Equal((300m, Settings.PremioCategoriaIdProduto, true), (_guardados[0].Pontos, _guardados[0].PremioCategoriaId, _guardados[0].Ativo));
            Assert.Equal((true, 5m), (_guardados[1].Cupom, _guardados[1].ValorCupom));
        }
    }
}
