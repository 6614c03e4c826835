/*
 * Tests RegrasService over a rules table kept in the _regras list and a mocked financial-data
 * repository, plus ConfiguracaoGeralService and ConfiguracaoService over plain Moq repositories.
 * Rules arrive as English-named view models and are read back through Obter with Portuguese names.
 * The asserts pin the mapping between them, how repeated updates merge into one stored row per
 * shop, and how the shop's subscription decides the plan code. The customisation case also writes
 * a real file and reads the url_cdn and cdn_local environment variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Xunit;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using Mongo = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>A shop's rules and configuration, and the general configuration.</summary>
    public class RegrasTests
    {
        private readonly Guid _loja = Guid.NewGuid();
        /// <summary>
        /// The tests seed and count this list directly, and the rules-table mock from Wiring is
        /// built over it.
        /// </summary>
        private readonly List<RegrasPostgreSql> _regras = new List<RegrasPostgreSql>();
        /// <summary>
        /// Supplies the shop's subscription, which Obter reads for the plan code.
        /// </summary>
        private readonly Mock<PostgreSql.ILojaDadosFinanceiroRepository> _financeiro = new Mock<PostgreSql.ILojaDadosFinanceiroRepository>();
        private readonly RegrasService _service;

        public RegrasTests()
        {
            _service = Wiring.Regras(Wiring.TabelaDeRegras(_regras).Object, _financeiro.Object);
        }

        /// <summary>
        /// A rules request for the test shop from the shop-panel app; passing responsavel as null
        /// leaves AccountManager empty.
        /// </summary>
        private RegraViewModel Pedido(RegraRulesViewModel regras, string responsavel = "painel")
            => new RegraViewModel { StoreId = _loja, App = App.PainelLojista, AccountManager = responsavel, Active = true, Rules = regras };

        /// <summary>
        /// Subscription for the test shop on plan "ouro", active or not as given.
        /// </summary>
        private void Assinatura(bool ativa)
            => _financeiro.Setup(r => r.Obter(It.Is<LojaDadosFinanceiroPostgreSql>(f => f.MembroPaiId == _loja)))
                .Returns(new LojaDadosFinanceiroPostgreSql { MembroPaiId = _loja, Ativo = ativa, PlanoId = "ouro" });

        [Fact]
        public void A_shop_s_rules_build_up_over_its_updates_and_carry_its_plan()
        {
            Assinatura(true);
            // Base settings that score by value, 5 points per 1 of real value; the asserts read
            // these back as PontuarBaseadoEmValorValorPonto and PontuarBaseadoEmValorValorReal.
            _service.AdicionarConfiguracaoBase(Pedido(new RegraRulesViewModel
            {
                ConversionPercent = 2, ScoreBasedOnValue = true, ScoreBasedOnValueValueReal = 1, ScoreBasedOnValueValuePoint = 5,
                AdditionalSettings = new RegraAdditionalSettingsViewModel { ScoreType = "valor" },
                PointsExtra = new List<RegraPointsExtraViewModel>
                {
                    new RegraPointsExtraViewModel { Type = TipoPontucacao.Cadastro, Active = true, Points = 10 },
                    new RegraPointsExtraViewModel { Type = TipoPontucacao.Aniversario, Active = true, Points = 20 }
                }
            }));
            // The first gamification update adds two entries.
            _service.AtualizarGame(Pedido(new RegraRulesViewModel { Gamification = new List<RegraGamificationViewModel>
            {
                new RegraGamificationViewModel { Type = TipoPontucacao.Foto, Active = true, Name = "Foto", Points = 15 },
                new RegraGamificationViewModel { Type = TipoPontucacao.Depoimento, Active = true, Name = "Depoimento", Points = 5 }
            } }));
            // The second update names only Foto. It replaces that entry (new name, 30 points,
            // inactive) and keeps Depoimento, so the expected list holds Depoimento first and the
            // changed Foto entry second.
            _service.AtualizarGame(Pedido(new RegraRulesViewModel { Gamification = new List<RegraGamificationViewModel>
            {
                new RegraGamificationViewModel { Type = TipoPontucacao.Foto, Active = false, Name = "Foto do pedido", Points = 30 }
            } }));

            var regras = _service.Obter(new RegraViewModel { StoreId = _loja, App = App.PainelLojista });

            Assert.Equal((2M, 5M, 1M, "valor"), (regras.Regras.PorcentagemDeConversao, regras.Regras.PontuarBaseadoEmValorValorPonto,
                regras.Regras.PontuarBaseadoEmValorValorReal, regras.Regras.ConfiguracoesAdicionais.PontuarTipo));
            // Extra points keep the order in which they were given.
            Assert.Equal(new[] { (TipoPontucacao.Cadastro, 10M), (TipoPontucacao.Aniversario, 20M) }, regras.Regras.PontosExtra.Select(x => (x.Tipo, x.Pontos)));
            Assert.Equal(new[] { ("Depoimento", 5M, true), ("Foto do pedido", 30M, false) }, regras.Regras.Gamificacao.Select(x => (x.Nome, x.Pontos, x.Ativo)));
            Assert.Equal("ouro", regras.Regras.Config.CodigoPlano);
            // All three updates change one row rather than adding rows.
            Assert.Single(_regras);
        }

        [Theory]
        [InlineData(true, false, "ouro")]
        [InlineData(false, false, "")]
        [InlineData(true, true, null)]
        public void The_plan_code_comes_only_from_an_active_subscription(bool ativa, bool resgate, string plano)
        {
            // An active subscription gives "ouro", an inactive one gives an empty string, and an
            // active one with Resgate set gives null, so redemption requests carry no plan code.
            Assinatura(ativa);
            _regras.Add(Wiring.Regra(_loja, App.FidelizaAi, new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1 }));

            var regras = _service.Obter(new RegraViewModel { StoreId = _loja, App = App.FidelizaAi, Resgate = resgate });

            Assert.Equal(plano, regras.Regras.Config.CodigoPlano);
            // A shop with no stored rules makes Obter return null.
            Assert.Null(_service.Obter(new RegraViewModel { StoreId = Guid.NewGuid(), App = App.FidelizaAi }));
        }

        [Fact]
        public void Base_rules_of_a_new_shop_need_who_registers_them()
        {
            // A new shop's base rules with no responsible person fail before anything is stored.
            var erro = Assert.Throws<Exception>(() => _service.AdicionarConfiguracaoBase(Pedido(new RegraRulesViewModel
            {
                PointsExtra = new List<RegraPointsExtraViewModel>(), AdditionalSettings = new RegraAdditionalSettingsViewModel()
            }, responsavel: null)));

            Assert.Equal("Campo obrigatório não informado: Responsável cadastro.", erro.Message);
            Assert.Empty(_regras);
        }

        [Fact]
        public void Customising_uploads_the_banner_to_the_cdn_and_fills_the_defaults()
        {
            _regras.Add(Wiring.Regra(_loja, App.PainelLojista, new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1 }));
            // Arbitrary bytes; only their round trip through base64, the file and the URL is
            // checked.
            var imagem = new byte[] { 137, 80, 78, 71, 1, 2, 3 };

            // The banner is sent as base64 with its extension, and ProgramName is set; page
            // visibility and home text are left for the defaults.
            _service.AtualizarCustomizar(Pedido(new RegraRulesViewModel { Customization = new RegraCustomizationViewModel
            {
                Banner = Convert.ToBase64String(imagem), BannerExtension = "png", ProgramName = "Clube Azul",
                AppMenu = new List<RegraAppMenuViewModel> { new RegraAppMenuViewModel { Name = "Extrato", Order = 1 }, new RegraAppMenuViewModel { Name = "Prêmios", Order = 2 } }
            } }));

            var customizacao = _service.Obter(new RegraViewModel { StoreId = _loja, App = App.PainelLojista }).Regras.Customizacao;
            // The banner URL must start with url_cdn plus the shop's virtual CDN path for
            // app-store/banner.
            var prefixo = Environment.GetEnvironmentVariable("url_cdn") + Settings.File.CaminhoVirtualCdn(_loja, "app-store/banner") + "/";
            Assert.StartsWith(prefixo, customizacao.Banner);
            // The file path is cdn_local joined with the part of the URL after the url_cdn prefix,
            // and the file must hold the decoded bytes.
            Assert.Equal(imagem, File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("cdn_local"), customizacao.Banner.Substring(Environment.GetEnvironmentVariable("url_cdn").Length))));
            // Defaults applied when unset: the pages value "all" and the standard welcome text.
            Assert.Equal(("Clube Azul", "all", "Seja bem vindo ao nosso programa de fidelidade!"), (customizacao.NomePrograma, customizacao.VisivelNasPaginas, customizacao.TextoHome));
            Assert.Equal(new[] { "Extrato", "Prêmios" }, customizacao.MenuApp.Select(x => x.Nome));
        }

        [Fact]
        public void General_settings_are_kept_under_a_lowercase_key_and_updated_in_place()
        {
            var repo = new Mock<Mongo.IConfiguracaoGeralRepository>();
            var salva = new ConfiguracaoGeral { Chave = "limite_envio", Valor = "100" };
            // The lookup matches only the lowercase key, so Atualizar must lowercase
            // "LIMITE_ENVIO" to find this record.
            repo.Setup(r => r.Obter(It.Is<ConfiguracaoGeral>(c => c.Chave == "limite_envio"))).Returns(salva);
            var service = new ConfiguracaoGeralService(repo.Object);

            service.Adicionar(new ConfiguracaoGeral { Chave = "URL_Site", Valor = "https://loja.test" });
            service.Atualizar(new ConfiguracaoGeral { Chave = "LIMITE_ENVIO", Valor = "250", AccountManager = "suporte" });

            // Adicionar lowercases the key, sets an Id that Wiring.EGuid accepts and sets a
            // registration date.
            repo.Verify(r => r.Adicionar(It.Is<ConfiguracaoGeral>(c => c.Chave == "url_site" && c.Valor == "https://loja.test" && Wiring.EGuid(c.Id) && c.DateRegister != default)));
            // The update writes back the stored record with the new value and records
            // AccountManager as AnswerChange.
            repo.Verify(r => r.Atualizar(It.Is<ConfiguracaoGeral>(c => c == salva && c.Valor == "250" && c.AnswerChange == "suporte")));
            // A missing value and a missing key each get their own message.
            Assert.Equal("Informe o valor.", Assert.Throws<Exception>(() => service.Adicionar(new ConfiguracaoGeral { Chave = "x" })).Message);
            Assert.Equal("Informe a chave", Assert.Throws<Exception>(() => service.Adicionar(new ConfiguracaoGeral { Valor = "1" })).Message);
        }

        [Fact]
        public void Import_settings_keep_production_shops_and_split_jetneo_credentials()
        {
            var repo = new Mock<Sql.IConfiguracaoRepository>();
            // Three import rows: a production row with colon-joined credentials and padded lists,
            // a non-production row, and a production row whose credentials have no colon.
            repo.Setup(r => r.ListarConfiguracoesParaImportacao(Settings.GrupoParceiroJetNeoId, 1)).Returns(new[]
            {
                new ConfiguracoesParaImportacao { Producao = true, ClienteId = "cli-1:chave-1", ChaveDeSeguranca = "usuario-1:senha-1", Dominio = "https://loja1.test", StatusGerarPontos = " pago, entregue ", ProdutoACadastrar = "1, 2\n" },
                new ConfiguracoesParaImportacao { Producao = false, ClienteId = "cli-2:chave-2", ChaveDeSeguranca = "u:s", Dominio = "loja2" },
                new ConfiguracoesParaImportacao { Producao = true, ClienteId = "cli-3", ChaveDeSeguranca = "usuario-3", Dominio = "loja3", Logo = "logo.png" }
            });

            var lista = new ConfiguracaoService(repo.Object).ListarConfiguracoesParaImportacao(Settings.GrupoParceiroJetNeoId, 1);

            // The non-production row is dropped. An "x:y" ClienteId splits into ClienteId and
            // ChaveDeSeguranca, and an "x:y" ChaveDeSeguranca splits into Usuario and Senha;
            // without a colon the single value fills both fields, as with "cli-3".
            Assert.Equal(new[] { ("cli-1", "chave-1", "usuario-1", "senha-1"), ("cli-3", "cli-3", "usuario-3", "usuario-3") },
                lista.Select(x => (x.ClienteId, x.ChaveDeSeguranca, x.Usuario, x.Senha)));
            // A domain with a scheme is kept, while a bare name such as "loja3" is replaced by
            // Settings.UrlSiteQuery of it.
            Assert.Equal(new[] { "https://loja1.test", Settings.UrlSiteQuery("loja3") }, lista.Select(x => x.Dominio));
            // Lists lose spaces and the trailing newline: " pago, entregue " becomes
            // "pago,entregue" and "1, 2\n" becomes "1,2".
            Assert.Equal(("pago,entregue", "1,2"), (lista[0].StatusGerarPontos, lista[0].ProdutoACadastrar));
        }

        [Fact]
        public void A_shop_s_settings_are_updated_only_when_they_exist()
        {
            var repo = new Mock<Sql.IConfiguracaoRepository>();
            var salva = new Configuracao { MembroPaiId = _loja, Email = "antigo@loja.test" };
            // Only this shop has stored settings.
            repo.Setup(r => r.ObterPorMembroPaiId(_loja)).Returns(salva);
            var service = new ConfiguracaoService(repo.Object);

            service.Atualizar(new Configuracao { MembroPaiId = _loja, Email = "novo@loja.test", TempoClienteInativo = 60, ResponsavelAlteracao = "suporte" });

            // The stored instance is written back with the new e-mail, the inactivity time and who
            // changed it.
            repo.Verify(r => r.Atualizar(It.Is<Configuracao>(c => c == salva && c.Email == "novo@loja.test" && c.TempoClienteInativo == 60 && c.ResponsavelAlteracao == "suporte")));
            // Any other shop makes the update throw.
            Assert.Equal("Desculpe nenhuma loja encontrada, contate o suporte.", Assert.Throws<Exception>(() => service.Atualizar(new Configuracao { MembroPaiId = Guid.NewGuid() })).Message);
            // Adding with no ResponsavelCadastro fails with the required-fields message.
            Assert.Equal("Campo obrigatório não informado: Membro Pai Id e Responsável cadastro.", Assert.Throws<Exception>(() => service.Adicionar(new Configuracao { MembroPaiId = _loja })).Message);
        }
    }
}
