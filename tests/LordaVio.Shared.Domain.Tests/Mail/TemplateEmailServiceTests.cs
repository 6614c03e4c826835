/*
 * Tests TemplateEmailService against a template repository whose Adicionar, Listar and Obter are
 * backed by the in-memory _guardados list, with the rest of the shop wired through ServicosDaLoja.
 * A test can therefore save templates through the service and then see what was stored, listed,
 * reset or sent. The constructor publishes the CDN files before each test, because default
 * templates are compared with CdnArquivos values. Sending tests read the delivered message through
 * TestEnvironment and the EmailServiceTests helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using LordaVio.Shared.Domain.Tests.Support;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class TemplateEmailServiceTests
    {
        private readonly ServicosDaLoja _loja = new ServicosDaLoja();
        private readonly Mock<ITemplateEmailRepository> _templates = new Mock<ITemplateEmailRepository>();
        private readonly Mock<IEnumRepository> _enums = new Mock<IEnumRepository>();
        /// <summary>
        /// This list acts as the template store; xUnit gives each test a fresh one.
        /// </summary>
        private readonly List<TemplateEmailPostgreSql> _guardados = new List<TemplateEmailPostgreSql>();
        private readonly Guid _lojaId = Guid.NewGuid();

        public TemplateEmailServiceTests()
        {
            CdnArquivos.Publicar();
            // the caller's repository keeps one template per shop and type
            _templates.Setup(x => x.Adicionar(It.IsAny<TemplateEmailPostgreSql>())).Callback<TemplateEmailPostgreSql>(t =>
            {
                // Matching is on MembroPaiId and Tipo, not on an Id, so the save made by
                // ResetarTemplate overwrites the shop's customised template of that type.
                _guardados.RemoveAll(g => g.MembroPaiId == t.MembroPaiId && g.Tipo == t.Tipo);
                _guardados.Add(t);
            });
            // Listar filters by shop only, and Obter by shop and type. Obter returns null when
            // nothing is stored, which is the case for a new shop.
            _templates.Setup(x => x.Listar(It.IsAny<TemplateEmailPostgreSql>())).Returns<TemplateEmailPostgreSql>(f => _guardados.Where(g => g.MembroPaiId == f.MembroPaiId).ToList());
            _templates.Setup(x => x.Obter(It.IsAny<TemplateEmailPostgreSql>())).Returns<TemplateEmailPostgreSql>(f => _guardados.FirstOrDefault(g => g.MembroPaiId == f.MembroPaiId && g.Tipo == f.Tipo));
        }

        /// <summary>
        /// A new service is built on each call over the same fakes, so state carries between calls
        /// only through _guardados and the mocks.
        /// </summary>
        private TemplateEmailService Servico() => new TemplateEmailService(_templates.Object,
            new EnumsService(Mock.Of<ISegmentoRepository>(), _enums.Object, Mock.Of<IMembroNosEncontrouRepository>(), Mock.Of<IPremioCategoriaRepository>(), Mock.Of<IGrupoParceiroRepository>()),
            _loja.LojaService, _loja.IntegracaoService, _loja.LojaDetalheService);

        [Fact]
        public void Listar_GivesANewShopTheDefaultTemplateOfEachEmailType()
        {
            // The enum repository reports three TipoEmail codes, and the listing follows their
            // order: 1, 2 and 15 come back as Bemvindo, RecuperarSenha and Natal.
            _enums.Setup(x => x.Listar(It.IsAny<EnumPostgreSql>())).Returns(new[] { "1", "2", "15" }.Select(c => new EnumPostgreSql { EnumId = "TipoEmail", Codigo = c, Descricao = "tipo " + c }).ToList());

            var templates = Servico().Listar(new TemplateEmailViewModel { StoreId = _lojaId }).ToList();

            Assert.Equal(new[] { SettingsEnum.TipoEmail.Bemvindo, SettingsEnum.TipoEmail.RecuperarSenha, SettingsEnum.TipoEmail.Natal }, templates.Select(x => x.Tipo));
            var bemVindo = templates[0];
            // The welcome default takes both language bodies from the CDN files and uses a fixed
            // Portuguese title.
            Assert.Equal((CdnArquivos.BemVindoPadrao, CdnArquivos.BemVindoPadraoUsa, "%nome% seja bem-vindo ao nosso programa de fidelidade!"), (bemVindo.Conteudo, bemVindo.ConteudoUsa, bemVindo.Titulo));
            Assert.Equal(("Recuperar senha", "Recover Password"), (templates[1].Conteudo, templates[1].ConteudoUsa));
            Assert.Equal("Olá, esta é minha loja preferida!", templates[2].Conteudo);
            Assert.All(templates, t =>
            {
                // Every default starts inactive with NPS on, is credited to the shop id, and
                // shares the CDN page and NPS blocks.
                Assert.False(t.Ativo);
                Assert.True(t.Nps);
                Assert.Equal(_lojaId.ToString(), t.ResponsavelCadastro);
                Assert.Equal((CdnArquivos.TemplatePadrao, CdnArquivos.NpsPadrao, CdnArquivos.NpsPadraoUsa), (t.Html, t.ConteudoNps, t.ConteudoNpsUsa));
            });
            // Listing a shop with no templates also stores the defaults, one per type.
            Assert.Equal(3, _guardados.Count);
        }

        [Fact]
        public void ResetarTemplate_PutsBackTheDefaultOfTheType()
        {
            Servico().Adicionar(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Bemvindo, Active = true, Content = "meu texto", Title = "meu título", AccountManager = "dono" });
            Servico().Adicionar(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Natal, Active = true, Content = "natal", AccountManager = "dono" });

            // Only the Bemvindo template returns to its default (inactive, with default content,
            // title and Html); the Natal template saved before keeps its text.
            var template = Servico().ResetarTemplate(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Bemvindo });

            Assert.Equal((CdnArquivos.BemVindoPadrao, "%nome% seja bem-vindo ao nosso programa de fidelidade!", false), (template.Conteudo, template.Titulo, template.Ativo));
            Assert.Equal(CdnArquivos.TemplatePadrao, template.Html);
            Assert.Equal("natal", _guardados.Single(x => x.Tipo == SettingsEnum.TipoEmail.Natal).Conteudo);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EnviarEmailTeste_SendsTheShopsTemplateFilledWithItsContactToTheShopOrTheGivenAddress(bool outroEndereco)
        {
            var usuario = $"dono-{Guid.NewGuid():N}@aurora.test";
            var destino = outroEndereco ? $"teste-{Guid.NewGuid():N}@aurora.test" : usuario;
            // The shop lookup matches on Id, so only the shop under test returns data; its
            // PrimeiroNome is what fills %nome% in the sent e-mail.
            _loja.Lojas.Setup(x => x.ObterPorId(It.Is<LojaPostgreSql>(l => l.Id == _lojaId))).Returns(new LojaPostgreSql { Id = _lojaId, RazaoSocial = "Loja Aurora", PrimeiroNome = "Clara", Usuario = usuario });
            _loja.Detalhes.Setup(x => x.Obter(It.Is<LojaDetalhePostgreSql>(d => d.MembroPaiId == _lojaId))).Returns(new LojaDetalhePostgreSql
            {
                MembroPaiId = _lojaId, ContatoEmailCliente = "sac@aurora.test", ContatoTelefonicoCliente = "(11) 4000-1000",
                Lgpd = "lgpd", GdprUsa = "gdpr", Regulamento = "regulamento", RegulamentoUsa = "rules", Ajuda = "ajuda", AjudaUsa = "help"
            });
            // The template is saved active with NPS on, so the sent body must include the NPS
            // block.
            Servico().Adicionar(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Aniversario, Active = true, Nps = true, Content = "<p>Parabéns %nome%!</p>", Title = "Feliz aniversário, %nome%", AccountManager = "dono" });

            // A null Email sends to the shop's Usuario, and a given Email overrides it. Both
            // addresses are unique per run, so MailsTo finds only this message.
            Servico().EnviarEmailTeste(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Aniversario, Email = outroEndereco ? destino : null });

            var mensagem = Assert.Single(TestEnvironment.MailsTo(destino));
            var corpo = EmailServiceTests.Corpo(mensagem);
            Assert.Equal("Feliz aniversário, Clara", EmailServiceTests.Assunto(mensagem));
            // The footer is filled from the shop detail's customer contact e-mail and phone.
            Assert.Contains("<p>Parabéns Clara!</p><footer>Loja Aurora | sac@aurora.test", corpo);
            // The footer ends with the current year from Util.DataHoraBrasilia, followed by the
            // NPS question naming the shop.
            Assert.Contains("(11) 4000-1000 | " + Util.DataHoraBrasilia.Year + "</footer><div class='nps'>De 0 a 10, recomendaria Loja Aurora?</div>", corpo);
            // Test sends carry this mail-type header.
            Assert.Contains("X-Mail-Type: test-email", mensagem);
        }

        [Fact]
        public void EnviarEmailTeste_IsRefusedForATemplateWithoutContent()
        {
            // The template goes straight into _guardados with an empty Conteudo, skipping
            // Adicionar's validation.
            _guardados.Add(new TemplateEmailPostgreSql { MembroPaiId = _lojaId, Tipo = SettingsEnum.TipoEmail.Natal, Conteudo = "" });

            var erro = Assert.Throws<Exception>(() => Servico().EnviarEmailTeste(new TemplateEmailViewModel { StoreId = _lojaId, Type = SettingsEnum.TipoEmail.Natal }));

            Assert.Equal("Salve o e-mail antes de enviar o teste.", erro.Message);
        }

        [Fact]
        public void Adicionar_NamesEveryMissingField()
        {
            var erro = Assert.Throws<Exception>(() => Servico().Adicionar(new TemplateEmailViewModel { Content = " " }));

            // Every missing field is named in one message, in this order, and nothing is stored.
            Assert.Equal("Campo obrigatório não informado: Contéudo, Tipo, Loja Id, Responsável cadastro.", erro.Message);
            Assert.Empty(_guardados);
        }

        [Theory]
        [InlineData("Listar", "pt-br", "Informe o id da loja.")]
        [InlineData("Obter", "en-us", "Inform the store id.")]
        [InlineData("ResetarTemplate", "pt-br", "Informe o id da loja.")]
        public void WithoutAShop_IsRefusedInTheCallersLanguage(string metodo, string lingua, string mensagem)
        {
            // No StoreId is given, and Language picks the message: pt-br gives Portuguese and
            // en-us English.
            var pedido = new TemplateEmailViewModel { Language = lingua, Type = SettingsEnum.TipoEmail.Bemvindo };
            var servico = Servico();
            var acoes = new Dictionary<string, Action>
            {
                { "Listar", () => servico.Listar(pedido) }, { "Obter", () => servico.Obter(pedido) }, { "ResetarTemplate", () => servico.ResetarTemplate(pedido) }
            };

            Assert.Equal(mensagem, Assert.Throws<Exception>(acoes[metodo]).Message);
        }
    }
}
