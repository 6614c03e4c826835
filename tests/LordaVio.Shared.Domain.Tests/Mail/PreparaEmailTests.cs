/*
 * Drives PreparaEmailService over fixed shop, integration, rule and template data to check how
 * each kind of e-mail is composed. It covers placeholder filling in subject and body, the choice
 * of points from the loyalty rules, sender and contact choice, language-specific templates,
 * unsubscribe tokens, and refusal of inactive templates. The Regra, Template and Indicacao helpers
 * build the inputs, and _loja and _integracao are shared by the tests within one instance. Tests
 * whose e-mail body is not passed in call CdnArquivos.Publicar first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class PreparaEmailTests
    {
        private readonly PreparaEmailService _service = new PreparaEmailService();
        /// <summary>
        /// The mixed-case Email lets the tests tell where it is lower-cased (the footer) from where
        /// it is kept as given (Contact and To).
        /// </summary>
        private readonly LojaPostgreSql _loja = new LojaPostgreSql { Id = Guid.NewGuid(), RazaoSocial = "Loja Aurora", Email = "SAC@Aurora.test", Logo = "https://cdn.test/aurora.png", PrimeiroNome = "Clara" };
        /// <summary>
        /// xUnit builds a new instance for each test, so the Linguagem change in one theory case
        /// does not reach other tests. The mixed-case Dominio shows up lower-cased in welcome and
        /// referral bodies but as given in the prize's place of redemption.
        /// </summary>
        private readonly IntegracaoPostgreSql _integracao = new IntegracaoPostgreSql { MembroPaiId = Guid.NewGuid(), Dominio = "https://Aurora.test", Linguagem = "pt-br" };

        [Fact]
        public void BemVindo_ComposesEachMembersWelcomeFromTheShopsTemplate()
        {
            // Passwords go in through EncryptOne, and the composed e-mail is expected to carry the
            // plain text again.
            var membros = new[]
            {
                new MembroClientePostgreSql { PrimeiroNome = "Ana", Email = $"ana-{Guid.NewGuid():N}@cliente.test", Documento = "111.222.333-44", Senha = "senha-ana".EncryptOne() },
                new MembroClientePostgreSql { PrimeiroNome = "Bruno", Email = $"bruno-{Guid.NewGuid():N}@cliente.test", Documento = "555.666.777-88", Senha = "senha-bruno".EncryptOne() }
            };
            // Contact rules set to send from the shop's own domain make EmailParaDisparo both the
            // From address and the contact shown in the footer.
            var regra = Regra(new RegrasContatoFidelidadePostgreSql { EnviarPeloMeuDominio = true, EmailParaDisparo = "fidelidade@aurora.test" });

            var emails = membros.Select(m => _service.BemVindo(new PreparaEmailViewModel
            {
                BemVindo = new BemVindoPreparaEmailViewModel { Loja = _loja, Template = Template(), Integracao = _integracao, Regra = regra, Membro = m },
                Saldo = new SaldoPreparaEmailViewModel { Cashback = "R$ 7,50" }
            })).ToList();

            for (var i = 0; i < membros.Length; i++)
            {
                var membro = membros[i];
                var email = emails[i];
                Assert.Equal(membro.Email, email.To);
                Assert.Equal($"Olá {membro.PrimeiroNome}", email.Subject);
                // The 150 comes from the active Cadastro entry of PontosExtra, printed without
                // decimals (150.00 gives 150); the inactive 999 entry listed before it must be
                // skipped.
                Assert.Contains($"Olá {membro.PrimeiroNome}, você ganhou 150 Moedas no Clube Aurora (cashback R$ 7,50)", email.Body);
                // In the footer, %loja% is RazaoSocial, %contato% is the sending address and
                // %website-visivel% is Dominio lower-cased.
                Assert.Contains("<footer>Loja Aurora | fidelidade@aurora.test | https://aurora.test</footer>", email.Body);
                Assert.Equal("150", email.Points);
                Assert.Equal("fidelidade@aurora.test", email.From);
                Assert.Equal("bem-vindo", email.Type);
                // The username is the document passed through ToReplaceCpfCnpj, and the password
                // is Senha decrypted back to its plain text.
                Assert.Equal(membro.Documento.ToReplaceCpfCnpj(), email.Username);
                Assert.Equal($"senha-{membro.PrimeiroNome.ToLower()}", email.Password);
                // CdnArquivos.Token reads the unsubscribe link back into store, member e-mail,
                // document and type=cancel. The same link must also fill %descadastrar% in the
                // body.
                Assert.Equal($"store={_integracao.MembroPaiId}|email={membro.Email}|document={membro.Documento}|type=cancel", CdnArquivos.Token(email.Unsubscribe));
                Assert.Contains($"href='{email.Unsubscribe}'", email.Body);
            }
        }

        [Theory]
        [InlineData("pt-br", "Olá Ana", "Ana, você tem 1234 Moedas", "<nps>pt</nps>")]
        [InlineData("en-US", "Hello Ana", "Ana, you have 1234 Moedas", "<nps>en</nps>")]
        public void SaldoDePontos_UsesTheTemplateOfTheIntegrationsLanguage(string linguagem, string titulo, string texto, string nps)
        {
            // Only the language differs between the two cases; the template, rules and balance are
            // the same.
            _integracao.Linguagem = linguagem;

            var email = _service.SaldoDePontos(new PreparaEmailViewModel
            {
                Saldo = new SaldoPreparaEmailViewModel { Loja = _loja, Template = Template(), Integracao = _integracao, Regra = Regra(null), To = "ana@cliente.test", Name = "Ana", Document = "111.222.333-44", Points = 1234.00m, Cashback = "R$ 0,00" }
            });

            // pt-br selects Titulo, Conteudo and ConteudoNps, while en-US selects TituloUsa,
            // ConteudoUsa and ConteudoNpsUsa.
            Assert.Equal(titulo, email.Subject);
            // The balance of 1234.00 is printed as 1234, and %nome-pontos% comes from the rules'
            // NomePontos.
            Assert.Contains(texto, email.Body);
            Assert.Equal(nps, email.HtmlNps);
            Assert.Equal("1234", email.Points);
            Assert.Equal("saldo-de-pontos", email.Type);
            // The username is the document with its punctuation removed, so "111.222.333-44" gives
            // 11122233344.
            Assert.Equal("11122233344", email.Username);
        }

        [Theory]
        [InlineData("BemVindo")]
        [InlineData("Resgate")]
        [InlineData("SaldoDePontos")]
        [InlineData("FelizAniversario")]
        public void InactiveTemplate_IsRefused(string email)
        {
            // Every theory case passes the same model with the inactive template in all four
            // sections, so whichever composer runs must refuse it.
            var template = Template();
            template.Ativo = false;
            var membro = new MembroClientePostgreSql { PrimeiroNome = "Ana", Email = "ana@cliente.test" };
            var model = new PreparaEmailViewModel
            {
                BemVindo = new BemVindoPreparaEmailViewModel { Loja = _loja, Template = template, Integracao = _integracao, Regra = Regra(null), Membro = membro },
                Resgate = new ResgatePreparaEmailViewModel { Loja = _loja, Template = template, Integracao = _integracao, Regra = Regra(null), Membro = membro },
                Saldo = new SaldoPreparaEmailViewModel { Loja = _loja, Template = template, Integracao = _integracao, Regra = Regra(null) },
                Aniversario = new AniversarioPreparaEmailViewModel { Loja = _loja, Template = template, Integracao = _integracao, Regra = Regra(null) }
            };
            // Method groups let one theory pick the composer by name.
            var preparar = new Dictionary<string, Func<PreparaEmailViewModel, SendDefaultModels>>
            {
                { "BemVindo", _service.BemVindo }, { "Resgate", _service.Resgate }, { "SaldoDePontos", _service.SaldoDePontos }, { "FelizAniversario", _service.FelizAniversario }
            };

            var erro = Assert.Throws<Exception>(() => preparar[email](model));

            Assert.Equal("Template de e-mail inativo", erro.Message);
        }

        [Fact]
        public void Resgate_DescribesThePrizeAndCouponAndAnswersFromTheShopWithoutOwnDomain()
        {
            var template = Template();
            // Only the prize placeholders are kept in the content, so the whole expected line can
            // be matched.
            template.Conteudo = "%premio% | %ponto-premio% | %cupom-premio% | %onde%";

            var email = _service.Resgate(new PreparaEmailViewModel
            {
                Resgate = new ResgatePreparaEmailViewModel
                {
                    Loja = _loja, Template = template, Integracao = _integracao, Regra = Regra(null), Cupom = "FID-9X2",
                    Premio = new PremioPostgreSql { Nome = "Caneca", Pontos = 300.00m },
                    Membro = new MembroClientePostgreSql { PrimeiroNome = "Ana", Email = "ana@cliente.test", Documento = "11122233344" }
                },
                Saldo = new SaldoPreparaEmailViewModel()
            });

            // Each prize placeholder is written with its bold label. The prize's 300.00 points
            // print as 300, and %onde% is Dominio exactly as given.
            Assert.Contains("<strong>Prêmio:</strong> Caneca | <strong>Pontos referente ao prêmio:</strong> 300 | <strong>Código do cupom:</strong> FID-9X2 | <strong>Local do resgate:</strong> https://Aurora.test", email.Body);
            // With no contact rules (Regra(null)), the footer falls back to the shop's Email,
            // lower-cased there but unchanged in Contact.
            Assert.Contains("<footer>Loja Aurora | sac@aurora.test |", email.Body);
            Assert.Equal("SAC@Aurora.test", email.Contact);
            Assert.Equal("300", email.Points);
            Assert.Equal("resgate-premio", email.Type);
        }

        [Fact]
        public void FelizAniversario_OffersThePointsOfTheActiveBirthdayRule()
        {
            var email = _service.FelizAniversario(new PreparaEmailViewModel
            {
                Aniversario = new AniversarioPreparaEmailViewModel { Loja = _loja, Template = Template(), Integracao = _integracao, Regra = Regra(null), To = "ana@cliente.test", Name = "Ana", Document = "11122233344" },
                Saldo = new SaldoPreparaEmailViewModel { Cashback = "R$ 1,00" }
            });

            // Birthday points come from the active Aniversario entry of PontosExtra (50), not from
            // a Cadastro entry.
            Assert.Equal("50", email.Points);
            Assert.Contains("Ana, você ganhou 50 Moedas", email.Body);
            Assert.Equal("feliz-aniversario", email.Type);
        }

        [Theory]
        [InlineData(0, "R$ 25")]
        [InlineData(1, "25%")]
        public void Indicacao_OffersTheCouponValueAndThePointsOfTheLastActiveRange(int tipoCupom, string valor)
        {
            var email = _service.Indicacao(new PreparaEmailViewModel
            {
                Indicacao = new IndicacaoPreparaEmailViewModel
                {
                    Loja = _loja, Integracao = _integracao, Regra = Regra(null), To = "amigo@cliente.test",
                    Cupom = new MembroIndicacaoCupomPostgreSql { Cupom = "AMIGO-ANA" },
                    RegraIndicacao = Indicacao(tipoCupom, ativo: true),
                    Template = "<p>%html%</p><a href='%domain%'>%nome-botao%</a> %pontos-indicacao% %nome-pontos%"
                }
            });

            // %valorcupom% is filled with 25 and %nomeloja% with RazaoSocial, for either coupon
            // type.
            Assert.Equal($"Ganhe 25 na Loja Aurora", email.Subject);
            // TipoCupom 0 formats the value as a currency amount (R$ 25) and 1 as a percentage
            // (25%); the coupon code appears lower-cased.
            Assert.Contains($"Use amigo-ana e ganhe {valor}", email.Body);
            // The button links to the lower-cased domain with a utm_campaign built from the coupon
            // code. %pontos-indicacao% is 40, from the Ordem 2 range: the Ordem 3 range is
            // inactive and the Ordem 1 range would give 10.
            Assert.Contains($"<a href='https://aurora.test?utm_campaign=fid-ind-amigo-ana'>Quero {valor}</a> 40 Moedas", email.Body);
            Assert.Equal("amigo@cliente.test", email.To);
            Assert.Equal("indicacao-amigo", email.Type);
        }

        [Fact]
        public void Indicacao_IsRefusedWhenTheReferralProgramIsInactive()
        {
            // An inactive referral program (RegraIndicacao with Ativo false) raises the same
            // inactive-template error, although no TemplateEmailPostgreSql is involved.
            var erro = Assert.Throws<Exception>(() => _service.Indicacao(new PreparaEmailViewModel
            {
                Indicacao = new IndicacaoPreparaEmailViewModel { Loja = _loja, Integracao = _integracao, Regra = Regra(null), RegraIndicacao = Indicacao(0, ativo: false), Template = "%html%" }
            }));

            Assert.Equal("Template de e-mail inativo", erro.Message);
        }

        [Fact]
        public void EsqueciSenha_FillsTheCdnTemplateWithTheNameAndToken()
        {
            CdnArquivos.Publicar();
            var atendente = new AtendentePostgreSql { Id = Guid.NewGuid(), Nome = "Rita", Email = "rita@aurora.test" };

            var loja = _service.EsqueciSenha(new PreparaEmailViewModel { EsqueciSenha = new EsqueciSenhaPreparaEmailViewModel { Loja = _loja, Token = "tok-123", Assunto = "Nova senha" } });
            var doAtendente = _service.EsqueciSenhaAtentende(new PreparaEmailViewModel { EsqueciSenha = new EsqueciSenhaPreparaEmailViewModel { Atendente = atendente, Token = "tok-456", Assunto = "Nova senha" } });

            // The shop variant greets by PrimeiroNome and ends the link with the token. The body
            // is compared whole, so no leftover placeholder or extra markup may remain.
            Assert.Equal("<p>Olá Clara,</p><a href=\"https://painel.lordavio.test/nova-senha/tok-123\">nova senha</a>", loja.Body);
            // The shop's Email is used as To in its original case, and StoreId is the shop's Id as
            // text.
            Assert.Equal(("SAC@Aurora.test", "Nova senha", _loja.Id.ToString()), (loja.To, loja.Subject, loja.StoreId));
            Assert.Equal("<p>Olá Rita,</p><a href=\"https://painel.lordavio.test/nova-senha/tok-456\">nova senha</a>", doAtendente.Body);
            // The attendant variant addresses Atendente.Email and carries the attendant's Id as
            // MemberId.
            Assert.Equal(("rita@aurora.test", atendente.Id.ToString()), (doAtendente.To, doAtendente.MemberId));
        }

        [Fact]
        public void CompanyMails_ComeFromTheirCdnTemplates()
        {
            CdnArquivos.Publicar();
            // _loja is changed only for this test, since xUnit builds a new instance for each
            // test.
            _loja.Usuario = "dono@aurora.test";
            _loja.Senha = "senha-do-painel".EncryptOne();

            var relatorio = _service.Relatorio();
            var diario = _service.ReportDiario(new PreparaEmailViewModel { ReportDiario = new ReportDiarioPreparaEmailViewModel { Email = "diretoria@lordavio.test", Assunto = "Report diário" } });
            var acoes = _service.AcoesDiarias(new PreparaEmailViewModel { AcoesDiarias = new AcoesDiariasPreparaEmailViewModel { Email = "time@lordavio.test", Nome = "Time", Assunto = "Ações" } });
            var bemVindoLoja = _service.BemVindoLoja(new BemVindoLojaPreparaEmailViewModel { Loja = _loja, Assunto = "Bem-vinda" });

            // The report body is expected to still hold its placeholders, because Relatorio
            // receives no data to fill them with.
            Assert.Equal(("report-send", "<p>Ola %nome%, seu relatorio de %nome-relatorio%: <a href=\"%link%\">baixar</a></p>"), (relatorio.Type, relatorio.Body));
            Assert.Equal(("diretoria@lordavio.test", "Report diário", "<h1>Dashboard diário</h1><p>%total%</p>"), (diario.To, diario.Subject, diario.Body));
            Assert.Equal(("time@lordavio.test", "Time", "<h1>Ações diárias</h1><p>%nome%: %total%</p>%html%"), (acoes.To, acoes.ToName, acoes.Body));
            // The panel login is the shop's Usuario, and the password comes back decrypted from
            // Senha.
            Assert.Equal(("dono@aurora.test", "senha-do-painel"), (bemVindoLoja.To, bemVindoLoja.Password));
            Assert.StartsWith("<p>Olá Loja Aurora, acesse o painel: ", bemVindoLoja.Body);
        }

        /// <summary>
        /// PontosExtra holds an inactive Cadastro entry ahead of the active one, plus an active
        /// Aniversario entry, so the tests can tell which entry a composer picks. Passing null for
        /// contato means there are no contact rules.
        /// </summary>
        private RegrasPostgreSql Regra(RegrasContatoFidelidadePostgreSql contato) => new RegrasPostgreSql
        {
            Regras = new RegrasFidelidadePostgreSql
            {
                Contatos = contato,
                Customizacao = new RegrasCustomizacaoFidelidadePostgreSql { NomePrograma = "Clube Aurora", NomePontos = "Moedas", CorBotao = "#111", CorTexto = "#fff" },
                PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>
                {
                    new RegrasPontosExtraFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Cadastro, Pontos = 999m, Ativo = false },
                    new RegrasPontosExtraFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Aniversario, Pontos = 50m, Ativo = true },
                    new RegrasPontosExtraFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Cadastro, Pontos = 150.00m, Ativo = true }
                }
            }
        };

        /// <summary>
        /// One template serves every composer. Html wraps the content with the footer and the
        /// unsubscribe link, and Conteudo holds both the welcome and the balance wording, so each
        /// composer finds its own placeholders filled.
        /// </summary>
        private static TemplateEmailPostgreSql Template() => new TemplateEmailPostgreSql
        {
            Ativo = true,
            Html = "<html>%html%<footer>%loja% | %contato% | %website-visivel%</footer><a href='%descadastrar%'>sair</a></html>",
            HtmlUsa = "<html lang='en'>%html%</html>",
            Conteudo = "Olá %nome%, você ganhou %pontos% %nome-pontos% no %nome-programa% (cashback %cashback%) %nome%, você tem %saldo% %nome-pontos%",
            ConteudoUsa = "%nome%, you have %saldo% %nome-pontos%",
            Titulo = "Olá %nome%",
            TituloUsa = "Hello %nome%",
            Nps = true,
            ConteudoNps = "<nps>pt</nps>",
            ConteudoNpsUsa = "<nps>en</nps>"
        };

        /// <summary>
        /// Builds referral rules with three ranges out of Ordem order, one of them inactive, and a
        /// coupon value of 25 whose format depends on tipoCupom.
        /// </summary>
        private static LojaIndicacaoPostgreSql Indicacao(int tipoCupom, bool ativo) => new LojaIndicacaoPostgreSql
        {
            Ativo = ativo,
            MensagemEmail = "Use %cupom% e ganhe %valor%",
            Resultado = new ConfiguracaoLojaIndicacaoPostgreSql
            {
                EnviarEmail = true,
                TipoCupom = tipoCupom,
                ValorCupom = 25,
                TituloEmail = "Ganhe %valorcupom% na %nomeloja%",
                Range = new List<RangeLojaIndicacaoPostgreSql>
                {
                    new RangeLojaIndicacaoPostgreSql { Ordem = 1, Ativo = true, Pontos = 10m },
                    new RangeLojaIndicacaoPostgreSql { Ordem = 3, Ativo = false, Pontos = 90m },
                    new RangeLojaIndicacaoPostgreSql { Ordem = 2, Ativo = true, Pontos = 40.00m }
                }
            }
        };
    }
}
