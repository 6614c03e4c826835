/*
 * Tests the plugin services that fill a shop's NPS and loyalty templates and publish the results
 * through CdnArquivos. The constructor publishes the source templates at the paths the services
 * read and wires the shop mocks held by ServicosDaLoja; the app table is a list, so an app written
 * by Adicionar can be read back by Obter. Plugin builds both plugin services and picks one by its
 * App. Each test seeds quiz answers or loyalty rules through the helpers at the end, calls a
 * Customizar method, then reads the published files back by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Plugin;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Tests.Mail;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class PluginTests
    {
        /// <summary>
        /// Each %name% is replaced in the output; "%note10css%%" keeps the last percent sign, so a
        /// value of 25 renders as "25%".
        /// </summary>
        private const string TemplateNps = "<h1>%title-top%</h1><p>%question%</p><b>NPS %nps%</b> %promotersPercentage%/%neutralPercentage%/%detractorsPercentage% de %total% em %store% <i style='width:%note10css%%'>%note10%</i><u>%note0%</u><div>%depositions%</div><span>%sualoja% %appActive%</span>";
        private const string TemplateWidget = "<div id='w-%partner-id%' data-store='%store-id%'><h1>%name%</h1><p>%text-home%</p><section>%regulation%</section><span class='%d-coupon%'>%title-coupon% %total-pontos-cupom%</span><i>%sualoja% %position%</i></div>";

        private readonly ServicosDaLoja _loja = new ServicosDaLoja();
        private readonly Mock<IQuizRespostaRepository> _respostas = new Mock<IQuizRespostaRepository>();
        private readonly Mock<IConfiguracaoGeralRepository> _configuracoes = new Mock<IConfiguracaoGeralRepository>();
        private readonly List<MeusAplicativosPostgreSql> _aplicativos = new List<MeusAplicativosPostgreSql>();
        /// <summary>
        /// A new test-class instance per test gives each test its own shop id, and so its own
        /// output paths.
        /// </summary>
        private readonly Guid _lojaId = Guid.NewGuid();
        /// <summary>
        /// The icon file name is unique for the same reason, so the menu icon read back is the one
        /// this test published.
        /// </summary>
        private readonly string _icone = $"icone-{Guid.NewGuid():N}.svg";

        public PluginTests()
        {
            // Source templates are published where the services fetch them from.
            CdnArquivos.Publicar("plugin/html/app-nps-v2.html", TemplateNps);
            CdnArquivos.Publicar("plugin/html/app-fidelidade-v4-html-partner.html", TemplateWidget);
            // Its %background% and %color% are filled from the loyalty rules' colours.
            CdnArquivos.Publicar("files/production/full/fidelidade/css/default-custom.css", "body{background:%background%;color:%color%}");
            CdnArquivos.Publicar("files/production/full/fidelidade/assets/awards/svg/" + _icone, "<svg width=\"512\" height=\"512\"><path d=\"M0 0\"/></svg>");
            // The shop is found only by this test's id, and RazaoSocial is stored in lower case:
            // the NPS page shows "Loja Aurora", while the loyalty files keep "loja aurora".
            _loja.Lojas.Setup(x => x.ObterPorId(It.Is<LojaPostgreSql>(l => l.Id == _lojaId))).Returns(new LojaPostgreSql { Id = _lojaId, RazaoSocial = "loja aurora", Apelido = "aurora" });
            // Apps are matched on shop and type, so a row added by the service is returned by
            // later reads.
            _loja.Aplicativos.Setup(x => x.Obter(It.IsAny<MeusAplicativosPostgreSql>())).Returns<MeusAplicativosPostgreSql>(f => _aplicativos.FirstOrDefault(a => a.MembroPaiId == f.MembroPaiId && a.Tipo == f.Tipo));
            _loja.Aplicativos.Setup(x => x.Adicionar(It.IsAny<MeusAplicativosPostgreSql>())).Callback<MeusAplicativosPostgreSql>(_aplicativos.Add);
        }

        /// <summary>
        /// Both services are built on every call, and Single picks the one whose App matches.
        /// </summary>
        private IPluginService Plugin(SettingsEnum.App app) => new IPluginService[]
        {
            new PluginFidelidadeService(_loja.RegrasService, _loja.LojaDetalheService, _loja.MeusAplicativosService, _loja.LojaService, _loja.LojaQuizService,
                _loja.IntegracaoService, _loja.LojaIndicacaoService, new ConfiguracaoGeralService(_configuracoes.Object), new LinguasService(Mock.Of<ILinguasRepository>())),
            new PluginNpsService(new QuizRespostaService(_respostas.Object, _loja.LojaQuizService, _loja.MembroClienteService), _loja.LojaQuizService, _loja.LojaService, _loja.MembroClienteService)
        }.Single(x => x.App == app);

        [Fact]
        public void CustomizarNps_PublishesTheShopsScoreAndTestimonials()
        {
            // An active quiz whose question is shown on the site.
            Quiz(ativo: true, mostrarNoSite: true);
            // The "TESTE" answer and the blank one are left out, so 4 answers remain: promoters 10
            // and 9 make 50%, neutral 7 makes 25%, detractor 3 makes 25%, and NPS is 50 - 25 = 25.
            Respostas(
                new QuizRespostaPostgreSql { Nota = 10, Resposta = "Adorei a entrega", Documento = "111.222.333-44", DataCadastro = new DateTime(2026, 1, 5) },
                new QuizRespostaPostgreSql { Nota = 9, Resposta = "Muito bom", Documento = "999", DataCadastro = new DateTime(2026, 1, 4) },
                new QuizRespostaPostgreSql { Nota = 7, Resposta = "Ok", RespostaLoja = "Obrigado!", DataCadastro = new DateTime(2026, 1, 3) },
                new QuizRespostaPostgreSql { Nota = 3, Resposta = "Demorou", DataCadastro = new DateTime(2026, 1, 2) },
                new QuizRespostaPostgreSql { Nota = 0, Resposta = "so um TESTE", DataCadastro = new DateTime(2026, 1, 1) },
                new QuizRespostaPostgreSql { Nota = 8, Resposta = " ", DataCadastro = new DateTime(2026, 1, 1) });
            // Only the first answer's document, reduced to its digits, finds a member, so only
            // that depoent gets a name.
            _loja.Membros.Setup(x => x.Obter(It.Is<MembroClientePostgreSql>(m => m.Documento == "11122233344" && m.MembroPaiId == _lojaId))).Returns(new MembroClientePostgreSql { PrimeiroNome = "Ana" });

            Plugin(SettingsEnum.App.NPS).CustomizarNps(_lojaId, "painel");

            var html = CdnArquivos.Ler($"plugin/nps/v2/{_lojaId}.html");
            // "nós" is HTML-encoded, and one 10 out of 4 answers gives width 25%; no zero score
            // was counted.
            Assert.StartsWith("<h1>O que dizem de n&#243;s</h1><p>Recomendaria a loja?</p><b>NPS 25</b> 50/25/25 de 4 em Loja Aurora <i style='width:25%'>1</i><u>0</u><div>", html);
            Assert.EndsWith("</div><span>Loja Aurora true</span>", html);
            // Four testimonials in answer order: the named member first, then "Visitante" wherever
            // no member was found.
            Assert.Equal(new[] { "Ana", "Visitante", "Visitante", "Visitante" }, Depoentes(html));
            // The shop's reply is shown under the answer it belongs to.
            Assert.Contains("<strong>&minus; Res.:</strong> Obrigado!", html);
            // Excludes the answer containing "TESTE" from the published page.
            Assert.DoesNotContain("TESTE", html);
        }

        [Theory]
        [InlineData(false, true, "Adorei")]
        [InlineData(true, false, "Adorei")]
        [InlineData(true, true, "teste de envio")]
        public void CustomizarNps_PublishesNothingWithoutAnActiveVisibleQuizOrAnAcceptableAnswer(bool ativo, bool mostrarNoSite, string resposta)
        {
            // Each case removes one condition: the quiz is inactive, the question is hidden from
            // the site, or the only answer contains "teste".
            Quiz(ativo, mostrarNoSite);
            Respostas(new QuizRespostaPostgreSql { Nota = 10, Resposta = resposta });

            Plugin(SettingsEnum.App.NPS).CustomizarNps(_lojaId, "painel");

            // With nothing to show, no NPS file is written.
            Assert.Null(CdnArquivos.Ler($"plugin/nps/v2/{_lojaId}.html"));
        }

        [Fact]
        public void CustomizarFidelidade_PublishesTheShopsStyleSettingsTextsAndAWidgetPerActiveIntegration()
        {
            Fidelidade();
            var parceiros = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            // Two active integrations, one with a domain and one with a partner subdomain, and one
            // inactive integration, which gets no widget.
            _loja.Integracoes.Setup(x => x.Listar(It.Is<IntegracaoPostgreSql>(i => i.MembroPaiId == _lojaId))).Returns(new[]
            {
                new IntegracaoPostgreSql { GrupoParceiroId = parceiros[0], Ativo = true, Dominio = "https://aurora.test" },
                new IntegracaoPostgreSql { GrupoParceiroId = parceiros[1], Ativo = true, SubdominioParceiro = "aurora.parceiro.test" },
                new IntegracaoPostgreSql { GrupoParceiroId = parceiros[2], Ativo = false }
            });

            Plugin(SettingsEnum.App.Fidelidade).CustomizarFidelidade(_lojaId, "painel");

            var pasta = $"files/production/{_lojaId}/";
            // The button colour's "!important" is dropped, leaving "#123456".
            Assert.Equal("body{background:#123456;color:#fafafa}", CdnArquivos.Ler($"{pasta}css/v2/{_lojaId}.css"));
            var configuracoes = JObject.Parse(CdnArquivos.Ler($"{pasta}settings/v2/trade.json"));
            // "bottom,right" becomes "right", and the store name is RazaoSocial as stored.
            Assert.Equal(("right", "#123456", "loja aurora", true), ((string)configuracoes["position"], (string)configuracoes["background"], (string)configuracoes["storeName"], (bool)configuracoes["appActive"]));
            var menu = JObject.Parse(CdnArquivos.Ler($"{pasta}settings/v2/trade-settings.json"))["menu"][0];
            // The icon gets width and height of 35pt, single quotes and a fill in the button
            // colour.
            Assert.Equal("<svg width='35pt' height='35pt'><path fill='#123456' d='M0 0'/></svg>", (string)menu["Svg"]);
            // Traced from the detail's template: the program name, RazaoSocial, the first
            // integration's domain, 2.5 points and 1.5 reais written as "1,50".
            var regulamento = "Regras do Clube Aurora da loja aurora em https://aurora.test: 2.5 Moedas a cada R$ 1,50";
            Assert.Equal(regulamento, CdnArquivos.Ler($"{pasta}settings/v2/regulation.html"));
            // The LGPD page comes from the general setting seeded in Fidelidade, not from the
            // detail's Lgpd field.
            Assert.Equal("<p>LGPD Aurora</p>", CdnArquivos.Ler($"{pasta}settings/v2/lgpd.html"));
            Assert.Equal("Ajuda Mar Azul", CdnArquivos.Ler($"{pasta}settings/v2/help.html"));
            foreach (var parceiro in parceiros.Take(2))
            {
                // Ol&#225; is the encoded home text; the coupon title and its 30 points come from
                // the active Cupom gamification.
                Assert.Equal($"<div id='w-{parceiro}' data-store='{_lojaId}'><h1>Clube Aurora</h1><p>Ol&#225;!</p><section>{regulamento}</section><span class=''>Cupom premiado 30</span><i>loja aurora right</i></div>",
                    CdnArquivos.Ler($"{pasta}fidelidade/v2/{parceiro}/{_lojaId}.html"));
                // The SDK holds the partner id and the shop id in Base64.
                Assert.Contains($"fs.partner = '{parceiro.ToString().ToBase64()}';fs.token = '{_lojaId.ToString().ToBase64()}';", CdnArquivos.Ler($"{pasta}{parceiro}/fidelidade/v2/js/sdk.js"));
            }
            // The inactive integration gets no widget.
            Assert.Null(CdnArquivos.Ler($"{pasta}fidelidade/v2/{parceiros[2]}/{_lojaId}.html"));
            var aplicativo = Assert.Single(_aplicativos);
            // Customizing records the app as active, with the responsible name that was passed in.
            Assert.Equal((SettingsEnum.App.Fidelidade, true, "painel"), (aplicativo.Tipo, aplicativo.Ativo, aplicativo.ResponsavelCadastro));
        }

        [Theory]
        [InlineData("regras", "Atualize as regras e customizações do programa.")]
        [InlineData("loja", "Nenhum loja encontrada.")]
        [InlineData("aplicativo", "Programa inativo, verifique.")]
        public void CustomizarFidelidade_NeedsRulesTheShopAndAnActiveProgram(string falta, string mensagem)
        {
            Fidelidade();
            // Each case removes one prerequisite: no rules, no shop, or an app row that is already
            // inactive.
            if (falta == "regras")
                _loja.Regras.Setup(x => x.Obter(It.IsAny<RegrasPostgreSql>())).Returns((RegrasPostgreSql)null);
            if (falta == "loja")
                _loja.Lojas.Setup(x => x.ObterPorId(It.IsAny<LojaPostgreSql>())).Returns((LojaPostgreSql)null);
            if (falta == "aplicativo")
                _aplicativos.Add(new MeusAplicativosPostgreSql { MembroPaiId = _lojaId, Tipo = SettingsEnum.App.Fidelidade, Ativo = false });

            var erro = Assert.Throws<Exception>(() => Plugin(SettingsEnum.App.Fidelidade).CustomizarFidelidade(_lojaId, "painel"));

            Assert.Equal(mensagem, erro.Message);
            // The check fails before anything is published, so not even the CSS is written.
            Assert.Null(CdnArquivos.Ler($"files/production/{_lojaId}/css/v2/{_lojaId}.css"));
        }

        private void Quiz(bool ativo, bool mostrarNoSite)
        {
            // Only a quiz of Tipo 1 for this shop is found; its configuration is a JSON array with
            // one question.
            _loja.Quizzes.Setup(x => x.Obter(It.Is<LojaQuizPostgreSql>(q => q.MembroPaiId == _lojaId && q.Tipo == 1))).Returns(new LojaQuizPostgreSql
            {
                Ativo = ativo,
                Configuracao = JsonConvert.SerializeObject(new[] { new ConfiguracaoLojaQuizPostgreSql { Ordem = 1, Ativo = true, MostrarNoSite = mostrarNoSite, Questao = "Recomendaria a loja?", TituloSite = "O que dizem de nós" } })
            });
        }

        private void Respostas(params QuizRespostaPostgreSql[] respostas)
        {
            // Answers come only for offset 0 with limit 500.
            _respostas.Setup(x => x.ListarParaMostrarNaLoja(It.Is<QuizRespostaPostgreSql>(q => q.MembroPaiId == _lojaId && q.Offset == 0 && q.Limit == 500))).Returns(respostas);
            // An empty page at offset 500 ends the reading.
            _respostas.Setup(x => x.ListarParaMostrarNaLoja(It.Is<QuizRespostaPostgreSql>(q => q.Offset == 500))).Returns(new QuizRespostaPostgreSql[0]);
        }

        private void Fidelidade()
        {
            var regras = new RegrasFidelidadePostgreSql
            {
                PontuarBaseadoEmValor = true,
                PontuarBaseadoEmValorValorReal = 1.5m,
                PontuarBaseadoEmValorValorPonto = 2.5m,
                Customizacao = new RegrasCustomizacaoFidelidadePostgreSql
                {
                    NomePrograma = "Clube Aurora", NomePontos = "Moedas", CorBotao = "#123456 !important", CorTexto = "#fafafa", Posicao = "bottom,right", TextoHome = "Olá!",
                    MenuApp = new List<RegrasCustomizacaoMenuFidelidadePostgreSql> { new RegrasCustomizacaoMenuFidelidadePostgreSql { Ordem = 0, Ativo = true, Nome = "Prêmios", Icone = _icone } }
                },
                Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql> { new RegrasGamificacaoFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Cupom, Ativo = true, Nome = "Cupom premiado", Pontos = 30m } }
            };
            // Returns with a lambda builds a new row on every read, so changes the service makes
            // to one read do not reach the next.
            _loja.Regras.Setup(x => x.Obter(It.Is<RegrasPostgreSql>(r => r.MembroPaiId == _lojaId && r.App == SettingsEnum.App.Fidelidade)))
                .Returns(() => new RegrasPostgreSql { MembroPaiId = _lojaId, Configuracao = JsonConvert.SerializeObject(regras) });
            // Active financial data with a plan for this shop.
            _loja.Financeiros.Setup(x => x.Obter(It.Is<LojaDadosFinanceiroPostgreSql>(f => f.MembroPaiId == _lojaId))).Returns(new LojaDadosFinanceiroPostgreSql { MembroPaiId = _lojaId, Ativo = true, PlanoId = "plano-pro" });
            // The regulation template uses the same placeholders traced in the regulation
            // assertion of the loyalty test.
            _loja.Detalhes.Setup(x => x.Obter(It.Is<LojaDetalhePostgreSql>(d => d.MembroPaiId == _lojaId))).Returns(new LojaDetalhePostgreSql
            {
                MembroPaiId = _lojaId, Regulamento = "Regras do %nome-programa% da %sualoja% em %seusite%: %total-pontos-por% %nome-pontos% a cada R$ %a-cada-real%",
                RegulamentoUsa = "Rules of %nome-programa%", Ajuda = "Ajuda Mar Azul", AjudaUsa = "Help", Lgpd = "lgpd", GdprUsa = "GDPR", ContatoEmailCliente = "sac@aurora.test"
            });
            // Only the "politica-de-privacidade-lgpd" key is answered.
            _configuracoes.Setup(x => x.Obter(It.Is<ConfiguracaoGeral>(c => c.Chave == "politica-de-privacidade-lgpd"))).Returns(new ConfiguracaoGeral { Valor = "<p>LGPD Aurora</p>" });
        }

        private static IEnumerable<string> Depoentes(string html)
            => System.Text.RegularExpressions.Regex.Matches(html, "&mdash; ([^<]+)<strong").Select(m => m.Groups[1].Value);
    }
}
