/*
 * Tests for the shop account service and the legacy shop service. The constructor wires one
 * LojaService from real services over shared mocks, the in-memory rules list _regras, and a
 * RabbitMQ service. Helpers register partner shops in PartnerStore, build active shops with
 * encrypted passwords, and read back queued messages. Every insert into the shop repository is
 * recorded in _gravadas, which most tests assert on. Some tests add rules or mock setups after
 * construction, and the service sees them, because it holds the same mocks and list.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Xml;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Xunit;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>Shop account and legacy shop account.</summary>
    public class LojaTests
    {
        private readonly Mock<PostgreSql.ILojaRepository> _lojas = new Mock<PostgreSql.ILojaRepository>();
        private readonly Mock<PostgreSql.IIntegracaoRepository> _integracoes = new Mock<PostgreSql.IIntegracaoRepository>();
        private readonly Mock<PostgreSql.IMeusAplicativosRepository> _apps = new Mock<PostgreSql.IMeusAplicativosRepository>();
        private readonly Mock<PostgreSql.ITemplateEmailRepository> _templates = new Mock<PostgreSql.ITemplateEmailRepository>();
        private readonly Mock<PostgreSql.ILojaDadosFinanceiroRepository> _financeiro = new Mock<PostgreSql.ILojaDadosFinanceiroRepository>();
        private readonly Mock<PostgreSql.IPremioRepository> _premios = new Mock<PostgreSql.IPremioRepository>();
        private readonly Mock<PostgreSql.ILojaRecuperarSenhaRepository> _tokens = new Mock<PostgreSql.ILojaRecuperarSenhaRepository>();
        /// <summary>
        /// Rules table contents. Tests add to it after the service is built, and the service sees
        /// the additions.
        /// </summary>
        private readonly List<RegrasPostgreSql> _regras = new List<RegrasPostgreSql>();
        /// <summary>
        /// Each inserted shop is stored with the Senha value it had at the moment of the insert, so
        /// the assertions see the password that was written.
        /// </summary>
        private readonly List<(LojaPostgreSql Loja, string Senha)> _gravadas = new List<(LojaPostgreSql, string)>();
        /// <summary>
        /// Shared with Recebida, which reads back what the service published.
        /// </summary>
        private readonly RabbitMqService _rabbit;
        private readonly LojaService _service;

        public LojaTests()
        {
            _lojas.Setup(r => r.Adicionar(It.IsAny<LojaPostgreSql>())).Callback<LojaPostgreSql>(l => _gravadas.Add((l, l.Senha)));
            var fila = new FilaRabbitMq();
            // The same FilaRabbitMq instance is passed for both arguments.
            _rabbit = new RabbitMqService(fila, fila);
            // One rules service is shared by LojaDetalheService, PremioService and LojaService
            // below, and all of them read the same _regras list.
            var regras = Wiring.Regras(Wiring.TabelaDeRegras(_regras).Object, _financeiro.Object);
            // Collaborators that a test needs to inspect are built over the field mocks. The rest
            // get Mock.Of instances, which return defaults.
            _service = new LojaService(_lojas.Object,
                new LojaRecuperarSenhaService(_tokens.Object),
                new IntegracaoService(_integracoes.Object),
                Wiring.Aplicativos(_lojas.Object),
                Mock.Of<Sql.ILojaRepository>(),
                new Application.MeusAplicativosService(_apps.Object, new Services.MeusAplicativosService(Mock.Of<Sql.IMeusAplicativosRepository>())),
                new LojaDetalheService(Mock.Of<PostgreSql.ILojaDetalheRepository>(), regras),
                _templates.Object, _financeiro.Object, new PreparaEmailService(),
                new LojaQuizService(Mock.Of<PostgreSql.ILojaQuizRepository>()),
                new Application.PremioService(_premios.Object, _integracoes.Object, regras, new XmlService(new Interfaces.Application.IXmlFullService[] { new XmlOneService(), new XmlTwoService(), new XmlFullService() })),
                regras,
                new TrayParceiroService(new Data.Partners.Ecommerce.Tray.Services.AuthService()),
                _rabbit);
        }

        /// <summary>
        /// Drains the queue until a message with this shop id arrives. Any other messages read on
        /// the way are consumed and dropped, and null comes back if the queue runs dry first.
        /// </summary>
        private LojaPostgreSql Recebida(string fila, Guid id)
        {
            // The channel is disposed before the connection, in the reverse order of the using
            // blocks.
            using (var conexao = _rabbit.GetConnection(_rabbit.RabbitConnectionViewModel("testes", "1")))
            using (var canal = conexao.CreateModel())
            {
                LojaPostgreSql loja;
                // Receive returning null is taken as an empty queue and ends the loop.
                while ((loja = _rabbit.Receive<LojaPostgreSql>(canal, new SendRabbitMq { Queue = fila })) != null)
                    if (loja.Id == id) return loja;
                return null;
            }
        }

        /// <summary>
        /// Registers a fake partner shop under the key api + "|" + code. Its info Id is the code's
        /// first six characters. The api and code are later sent as Subdominio and FcmToken.
        /// </summary>
        private static (string Api, string Codigo) LojaTray(string empresa, string email, string telefone)
        {
            // Random host and code keep tests from colliding in PartnerStore.
            var (api, codigo) = ($"https://{Guid.NewGuid():N}.tray.test/web_api", Guid.NewGuid().ToString("N"));
            PartnerStore.RegisterShop("Tray", api + "|" + codigo);
            PartnerStore.Add("Tray", api + "|" + codigo, "info", new InfoModels
            {
                Id = codigo.Substring(0, 6), CompanyName = empresa, Cnpj = "12.345.678/0001-90", Email1 = email, Address = "Rua A, 10", City = "Recife",
                State = "PE", PostalCode = "50000-000", PhoneNumber1 = telefone, PhoneNumber2 = "(81) 3333-0000", Logo = new InfoLogoModels { Https = "https://img.tray.test/logo.png" }
            });
            return (api, codigo);
        }

        /// <summary>
        /// The password is stored encrypted with EncryptOne, matching what the service compares
        /// against.
        /// </summary>
        private LojaPostgreSql Ativa(string usuario, string senha, SettingsEnum.Perfil perfil = SettingsEnum.Perfil.Loja)
            => new LojaPostgreSql { Id = Guid.NewGuid(), Usuario = usuario, Email = usuario, Senha = senha.EncryptOne(), Perfil = perfil, RazaoSocial = "Loja Boa", Ativo = true, ResponsavelCadastro = "cadastro" };

        [Fact]
        public void Tray_shops_register_from_their_tray_data_and_queue_their_registration()
        {
            var tray = new[] { LojaTray("Casa Azul Modas", "Contato@CasaAzul.test", "(81) 99999-0000"), LojaTray("Verde Bazar", "oi@verde.test", "(81) 98888-1111") };

            // Returns the new account's credentials as an encrypted, base64 string.
            var credenciais = tray.Select(t => _service.AdicionarLojaTray(new LojaRequest { Subdominio = t.Api, FcmToken = t.Codigo, OrderStatus = "pago" })).ToList();

            Assert.Equal(new[] { "contato@casaazul.test", "oi@verde.test" }, _gravadas.Select(g => g.Loja.Usuario));
            for (var i = 0; i < 2; i++)
            {
                var (loja, senha) = _gravadas[i];
                // Decoding reverses the steps: base64 to text, then DecryptOne, then JSON with
                // Username and Password.
                var acesso = JsonConvert.DeserializeAnonymousType(credenciais[i].Base64ToString().DecryptOne(), new { Username = "", Password = "" });
                // The stored Senha is the encrypted form of the plain password handed back.
                Assert.Equal((loja.Usuario, senha), (acesso.Username, acesso.Password.EncryptOne()));
                // The CNPJ keeps only digits: "12.345.678/0001-90" becomes "12345678000190".
                // ResponsavelCadastro is the six-character info Id, a space, and the company name.
                Assert.Equal(("12345678000190", Settings.GrupoParceiroTrayId, $"{tray[i].Codigo.Substring(0, 6)} {loja.RazaoSocial}"), (loja.Cnpj, loja.GrupoParceiroId, loja.ResponsavelCadastro));
                // The integration keeps the code as ApiKey, its first six characters as
                // ChaveSeguranca, the api as Dominio, and the request's OrderStatus as
                // StatusGerarPontos.
                _integracoes.Verify(r => r.Adicionar(It.Is<IntegracaoPostgreSql>(x => x.MembroPaiId == loja.Id && x.GrupoParceiroId == Settings.GrupoParceiroTrayId
                    && x.ApiKey == tray[i].Codigo && x.ChaveSeguranca == tray[i].Codigo.Substring(0, 6) && x.Dominio == tray[i].Api && x.StatusGerarPontos == "pago")));
                // Each new shop also gets the PainelLojista app.
                _apps.Verify(r => r.Adicionar(It.Is<MeusAplicativosPostgreSql>(a => a.MembroPaiId == loja.Id && a.Tipo == SettingsEnum.App.PainelLojista)));
                var mensagem = Recebida("LOJA-REGISTRO-TRAY", loja.Id);
                // The queued registration carries the plain password, not the stored encrypted
                // one.
                Assert.Equal((loja.Usuario, acesso.Password, loja.RazaoSocial), (mensagem.Usuario, mensagem.Senha, mensagem.RazaoSocial));
            }
            // Mobile numbers keep only digits: "(81) 99999-0000" becomes "81999990000".
            Assert.Equal(new[] { "81999990000", "81988881111" }, _gravadas.Select(g => g.Loja.Celular));
        }

        [Theory]
        [InlineData("dooca")]
        [InlineData("nuvem")]
        [InlineData("bwcenter")]
        public void Dooca_nuvemshop_and_bw_center_shops_are_stored_with_their_integration_and_app(string plataforma)
        {
            // Username lookups search the shops inserted so far in this test.
            _lojas.Setup(r => r.ObterPorUsuario(It.IsAny<string>())).Returns((string u) => _gravadas.Select(g => g.Loja).FirstOrDefault(l => l.Usuario == u));
            var token = Guid.NewGuid().ToString("N");
            var pedido = new LojaRequest
            {
                Username = $"{plataforma}@loja.test", Email = $"{plataforma}@loja.test", Password = "abc12345", CompanyName = "Loja " + plataforma,
                CompanyCnpj = "11.222.333/0001-44", AccountManager = plataforma, BirthDate = new DateTime(1980, 1, 2), FcmToken = token,
                SecretKey = "segredo", Url = $"https://{plataforma}.loja.test", Subdominio = plataforma, ProductXml = "https://loja.test/feed.xml"
            };
            // Picks the expected partner group and the matching registration call. The Action cast
            // gives the lambdas a common type, so the switch expression compiles.
            var (grupo, registrar) = plataforma switch
            {
                "dooca" => (Settings.GrupoParceiroDoocaId, (Action)(() => _service.AdicionarLojaDooca(pedido))),
                "nuvem" => (Settings.GrupoParceiroNuvemId, () => _service.AdicionarLojaNuvem(pedido)),
                _ => (Settings.GrupoParceiroBwCenterId, () => _service.AdicionarLojaBwCenter(pedido))
            };

            // The shop's pages come next, from the templates at url_cdn (a host the tests can't reach): what comes before is checked.
            Record.Exception(registrar);

            // Exactly one shop was inserted before the later step failed.
            var (loja, senha) = Assert.Single(_gravadas);
            Assert.Equal(($"{plataforma}@loja.test", grupo, "11222333000144", "abc12345".EncryptOne()), (loja.Usuario, loja.GrupoParceiroId, loja.Cnpj, senha));
            // ChaveSeguranca is set only for nuvem and XmlProduto only for bwcenter. Both are
            // expected null on the other platforms.
            _integracoes.Verify(r => r.Adicionar(It.Is<IntegracaoPostgreSql>(i => i.MembroPaiId == loja.Id && i.GrupoParceiroId == grupo && i.ApiKey == token
                && i.Dominio == pedido.Url && i.ChaveSeguranca == (plataforma == "nuvem" ? "segredo" : null) && i.XmlProduto == (plataforma == "bwcenter" ? pedido.ProductXml : null))));
            _apps.Verify(r => r.Adicionar(It.Is<MeusAplicativosPostgreSql>(a => a.MembroPaiId == loja.Id && a.Tipo == SettingsEnum.App.PainelLojista)));
        }

        [Fact]
        public void The_owner_s_data_needs_the_accepted_regulation_and_the_owner_s_details()
        {
            var loja = Ativa("dona@loja.test", "segredo");
            loja.Cpf = "12345678901";
            _lojas.Setup(r => r.ObterPorId(It.Is<LojaPostgreSql>(q => q.Id == loja.Id))).Returns(loja);
            // Builds the owner's details, with the accepted flag and city as the only parts that
            // vary.
            LojaRequest Dados(bool aceito, string cidade) => new LojaRequest
            {
                Id = loja.Id, FirstName = "Dona", Lastname = "Maria", Email = "Dona@Loja.test", CellPhone = "(11) 95555-4444", Address = "Rua B", City = cidade,
                District = "Centro", ZipCode = "01000-000", State = "SP", BirthDate = new DateTime(1975, 4, 3), AcceptedRegulation = aceito, AccountManager = "dona"
            };

            // The regulation check fails first, so no field is checked while it is unaccepted.
            Assert.Equal("Aceite o regulamento para seguir.", Assert.Throws<Exception>(() => _service.AtualizarDadosDoResponsavel(Dados(false, "São Paulo"))).Message);
            // A null city gives the missing-field message.
            Assert.Equal("Campo obrigatório não informado: Cidade.", Assert.Throws<Exception>(() => _service.AtualizarDadosDoResponsavel(Dados(true, null))).Message);
            _service.AtualizarDadosDoResponsavel(Dados(true, "São Paulo"));

            // Times.Once shows the two refused calls never updated. The phone keeps only digits
            // and the e-mail is lowercased.
            _lojas.Verify(r => r.Atualizar(It.Is<LojaPostgreSql>(l => l.Id == loja.Id && l.Celular == "11955554444" && l.Email == "dona@loja.test" && l.Sobrenome == "Maria")), Times.Once);
        }

        [Fact]
        public void A_tray_token_already_integrated_returns_the_existing_account()
        {
            var conta = Ativa("antiga@loja.test", "senha-antiga");
            var codigo = Guid.NewGuid().ToString("N");
            // An integration already exists for this code in the partner group, pointing at the
            // old account.
            _integracoes.Setup(r => r.Obter(It.Is<IntegracaoPostgreSql>(x => x.ApiKey == codigo && x.GrupoParceiroId == Settings.GrupoParceiroTrayId)))
                .Returns(new IntegracaoPostgreSql { MembroPaiId = conta.Id });
            _lojas.Setup(r => r.ObterPorId(It.Is<LojaPostgreSql>(l => l.Id == conta.Id))).Returns(conta);

            var credenciais = _service.AdicionarLojaTray(new LojaRequest { Subdominio = "https://x.tray.test", FcmToken = codigo });

            // The old account's stored password is decrypted and returned in the credentials JSON
            // as plain "senha-antiga".
            Assert.Equal("{\"Username\":\"antiga@loja.test\",\"Password\":\"senha-antiga\"}", credenciais.Base64ToString().DecryptOne());
            // Nothing new is inserted for an already-integrated code.
            Assert.Empty(_gravadas);
        }

        [Fact]
        public void An_unknown_tray_shop_is_not_registered()
        {
            // The Subdominio and code were never registered in PartnerStore.
            var erro = Assert.Throws<Exception>(() => _service.AdicionarLojaTray(new LojaRequest { Subdominio = "https://desconhecida.tray.test", FcmToken = Guid.NewGuid().ToString("N") }));

            Assert.Equal("Nenhuma loja encontrada.", erro.Message);
            Assert.Empty(_gravadas);
        }

        [Fact]
        public void A_registration_with_a_username_in_use_is_refused_and_a_new_one_is_queued()
        {
            _lojas.Setup(r => r.ObterPorUsuario("usada@loja.test")).Returns(Ativa("usada@loja.test", "x"));
            LojaRequest Pedido(string usuario) => new LojaRequest
            {
                Username = usuario, Email = usuario, CompanyName = "Loja Nova", CompanyCnpj = "98.765.432/0001-10", Password = "abc12345",
                AccountManager = "site", CellPhone = "(11) 97777-6666"
            };

            Assert.Equal("Usuário já cadastrado.", Assert.Throws<Exception>(() => _service.Adicionar(Pedido("usada@loja.test"))).Message);
            var id = _service.Adicionar(Pedido("Nova@Loja.test"));

            var (loja, senha) = Assert.Single(_gravadas);
            // The username is lowercased. Cpf holds the CNPJ digits as well, the password is
            // encrypted, and the shop starts with PrimeiroAcesso set.
            Assert.Equal((id, "nova@loja.test", "98765432000110", "98765432000110", "abc12345".EncryptOne(), true), (loja.Id, loja.Usuario, loja.Cnpj, loja.Cpf, senha, loja.PrimeiroAcesso));
            // The queued "LOJA-REGISTRO" message carries the plain password.
            Assert.Equal("abc12345", Recebida("LOJA-REGISTRO", id).Senha);
        }

        [Fact]
        public void Login_goes_through_the_app_s_login_and_answers_a_jwt_of_the_shop()
        {
            var loja = Ativa("dona@loja.test", "segredo");
            // Matches only a lowercase username with an encrypted password, so Login must
            // normalize both before calling the repository.
            _lojas.Setup(r => r.Login(It.Is<LojaPostgreSql>(q => q.Usuario == "dona@loja.test" && q.Senha == "segredo".EncryptOne()))).Returns(loja);
            _lojas.Setup(r => r.ObterPorId(It.Is<LojaPostgreSql>(q => q.Id == loja.Id))).Returns(loja);
            // A Membro profile user, refused when logging into service 2.
            var gerente = Ativa("gerente@loja.test", "segredo", SettingsEnum.Perfil.Membro);
            _lojas.Setup(r => r.Login(It.Is<LojaPostgreSql>(q => q.Usuario == "gerente@loja.test"))).Returns(gerente);

            var acesso = _service.Login("Dona@Loja.test", "segredo");

            // Ativa sets no logo, and Settings.UrlLogoPadrao is expected in its place.
            Assert.Equal((loja.Id, "Loja Boa", "Jwt", Settings.UrlLogoPadrao), (acesso.StoreId, acesso.CompanyName, acesso.TokenType, acesso.Logo));
            // The token's unique_name claim is the shop id.
            Assert.Equal(loja.Id.ToString(), new JwtSecurityTokenHandler().ReadJwtToken(acesso.AccessToken).Claims.First(c => c.Type == "unique_name").Value);
            Assert.Equal(loja.Id, _service.LoginPorId(loja.Id).StoreId);
            // An unknown service number, 9, fails before the credentials are used.
            Assert.Equal("Serviço não encontrado", Assert.Throws<UnauthorizedAccessException>(() => _service.Login("dona@loja.test", "segredo", 9)).Message);
            // A wrong password matches no setup, so Login gets null from the mock.
            Assert.Equal("Loja não encontrada ou inativa", Assert.Throws<UnauthorizedAccessException>(() => _service.Login("dona@loja.test", "errada")).Message);
            Assert.Equal("Seu perfil de usuário não tem acesso", Assert.Throws<UnauthorizedAccessException>(() => _service.Login("gerente@loja.test", "segredo", 2)).Message);
        }

        [Fact]
        public void Changing_the_password_needs_the_old_one_and_a_matching_confirmation()
        {
            var loja = Ativa("dona@loja.test", "antiga");
            _lojas.Setup(r => r.ObterPorId(It.Is<LojaPostgreSql>(q => q.Id == loja.Id))).Returns(loja);
            // The new password stays "nova-1"; only the old password and the confirmation vary.
            LojaRequest Troca(string antiga, string confirmacao)
                => new LojaRequest { Id = loja.Id, Password = antiga, NewPassword = "nova-1", ConfirmNewPassword = confirmacao, AccountManager = "dona" };

            // Both failures are joined with ", " into one message after the shared prefix.
            Assert.Equal("Campo obrigatório não informado: Senha antiga divergente, Nova senha não confere com a confirmação.",
                Assert.Throws<Exception>(() => _service.AtualizarSenha(Troca("outra", "nova-2"))).Message);
            _service.AtualizarSenha(Troca("antiga", "nova-1"));

            // Once, because the refused call did not save.
            _lojas.Verify(r => r.AtualizarSenha(It.Is<LojaPostgreSql>(l => l.Id == loja.Id && l.Senha == "nova-1".EncryptOne() && l.ResponsavelAlteracao == "dona")), Times.Once);
        }

        [Fact]
        public void A_password_recovery_token_changes_the_password_once()
        {
            var loja = Ativa("dona@loja.test", "esquecida");
            _lojas.Setup(r => r.ObterPorUsuario("dona@loja.test")).Returns(loja);
            _lojas.Setup(r => r.ObterPorId(It.Is<LojaPostgreSql>(q => q.Id == loja.Id))).Returns(loja);
            var tokens = new List<LojaRecuperarSenhaPostgreSql>();
            // Upserts by Token, so saving a token again replaces the earlier entry.
            _tokens.Setup(r => r.AdicionarOuAtualizar(It.IsAny<LojaRecuperarSenhaPostgreSql>())).Callback<LojaRecuperarSenhaPostgreSql>(t => { tokens.RemoveAll(x => x.Token == t.Token); tokens.Add(t); });
            // A token is found only when both its value and its Ativo flag match the query.
            _tokens.Setup(r => r.Obter(It.IsAny<LojaRecuperarSenhaPostgreSql>())).Returns((LojaRecuperarSenhaPostgreSql q) => tokens.FirstOrDefault(t => t.Token == q.Token && t.Ativo == q.Ativo));
            RecuperarSenhaViewModel Troca(string token) => new RecuperarSenhaViewModel { StoreId = loja.Id, Token = token, NewPassword = "nova-1", ConfirmNewPassword = "nova-1", AccountManager = "dona" };

            // The e-mail that carries the token is built from a template at url_cdn (a host the tests can't reach): the token comes before it.
            Record.Exception(() => _service.RecuperarSenha("Dona@Loja.test"));
            // Exactly one token was created, and it is read from the fake store.
            var token = Assert.Single(tokens).Token;
            _service.AtualizarSenhaPorToken(Troca(token));

            _lojas.Verify(r => r.AtualizarSenha(It.Is<LojaPostgreSql>(l => l.Id == loja.Id && l.Senha == "nova-1".EncryptOne())), Times.Once);
            // Using the token deactivates it.
            Assert.False(tokens.Single().Ativo);
            // A second use of the same token is refused.
            Assert.Equal("Token inválido", Assert.Throws<Exception>(() => _service.AtualizarSenhaPorToken(Troca(token))).Message);
            // An unknown user is refused before any token is made.
            Assert.Equal("Usuário não encontrado", Assert.Throws<Exception>(() => _service.RecuperarSenha("ninguem@loja.test")).Message);
        }

        [Fact]
        public void First_access_ends_only_once_rules_subscription_and_emails_are_set_up()
        {
            var id = Guid.NewGuid();
            var pedido = new LojaRequest { Id = id, FirstAccess = false, AccountManager = "painel" };

            // With no rules, financial data or template, the first call fails and lists every
            // pending step.
            var erro = Assert.Throws<Exception>(() => _service.AtualizarPrimeiroAcesso(pedido));
            // Once a rule, financial data and a template exist, the same request succeeds.
            _regras.Add(Wiring.Regra(id, SettingsEnum.App.PainelLojista, new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1.5M, PontuarBaseadoEmValorValorPonto = 1 }));
            _financeiro.Setup(r => r.Obter(It.Is<LojaDadosFinanceiroPostgreSql>(f => f.MembroPaiId == id))).Returns(new LojaDadosFinanceiroPostgreSql { MembroPaiId = id });
            _templates.Setup(r => r.Obter(It.Is<TemplateEmailPostgreSql>(t => t.MembroPaiId == id))).Returns(new TemplateEmailPostgreSql());
            _service.AtualizarPrimeiroAcesso(pedido);

            Assert.All(new[] { "Configure as regras básicas do programa", "Faça sua assinatura", "Configure o e-mail de Bem-vindo",
                "Configure o e-mail de Saldo de pontos", "Configure o e-mail de Feliz aniversário" }, m => Assert.Contains(m, erro.Message));
            // The update clears PrimeiroAcesso and records AccountManager as ResponsavelAlteracao.
            _lojas.Verify(r => r.AtualizarPrimeiroAcesso(It.Is<LojaPostgreSql>(l => l.Id == id && !l.PrimeiroAcesso && l.ResponsavelAlteracao == "painel")), Times.Once);
        }

        [Fact]
        public void The_configuration_summary_describes_the_points_rule_and_needs_rules()
        {
            var id = Guid.NewGuid();
            _premios.Setup(r => r.ResumoDosPremios(It.Is<PremioPostgreSql>(p => p.MembroPaiId == id))).Returns(new VerificacaoPremiosViewModel { UtilizaCupom = true });
            // A shop with no rules is refused.
            Assert.Equal("Nenhuma regra configurada", Assert.Throws<Exception>(() => _service.ObterResumoConfiguracoes(id)).Message);
            _regras.Add(Wiring.Regra(id, SettingsEnum.App.PainelLojista, new RegrasFidelidadePostgreSql
            {
                PorcentagemDeConversao = 2, PontuarBaseadoEmValorValorPonto = 10, PontuarBaseadoEmValorValorReal = 1, PontuarBaseadoEmValorComDobro = true,
                PontuarBaseadoEmValorComDobroValorReal = 500, PontuarBaseadoEmValorComDobroValorPonto = 2,
                Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql> { new RegrasGamificacaoFidelidadePostgreSql { Nome = "Foto", Ativo = true },
                    new RegrasGamificacaoFidelidadePostgreSql { Nome = "Depoimento" }, new RegrasGamificacaoFidelidadePostgreSql { Nome = "Quiz", Ativo = true } }
            }));

            var resumo = _service.ObterResumoConfiguracoes(id);

            // The expected text puts PontuarBaseadoEmValorValorPonto (10) after "R$" and
            // PontuarBaseadoEmValorValorReal (1) as the points. Above ComDobroValorReal (500), R$
            // 10 gives ComDobroValorPonto (2). Interpolating the same decimals keeps the expected
            // text in the current culture's format.
            Assert.Equal($"a cada R$ {10.0M} = {1.0M} ponto(s), e acima de R$ {500.0M}: R$ {10.0M} = {2.0M} ponto(s)", resumo.Rule);
            // Only active gamifications are listed, joined by ", ". UseProduct is false because
            // the prize summary sets only UtilizaCupom.
            Assert.Equal((2M, true, "Foto, Quiz", true, false), (resumo.Percentage, resumo.UsesGamification, resumo.ActiveGamifications, resumo.UseCoupon, resumo.UseProduct));
        }

        [Fact]
        public void The_daily_report_covers_the_whole_day()
        {
            var relatorio = new LojaReportDiarioGestaoLojasViewModel();
            // Expects the repository to be asked for 00:00:00.001 through 23:59:59.999 of the
            // given day.
            _lojas.Setup(r => r.ReportDiarioGestaoLojas(It.Is<LojaFiltro>(f => f.DataInicio == new DateTime(2024, 3, 5, 0, 0, 0, 1) && f.DataFim == new DateTime(2024, 3, 5, 23, 59, 59, 999))))
                .Returns(relatorio);

            // The time of day in the argument (14:30) is dropped.
            Assert.Same(relatorio, _service.ReportDiarioGestaoLojas(new DateTime(2024, 3, 5, 14, 30, 0)));
        }

        // The legacy shop account.

        [Fact]
        public void Legacy_shops_are_added_with_their_defaults_and_segment()
        {
            var lojasSql = new Mock<Sql.ILojaRepository>();
            var adicionadas = new List<Loja>();
            // Adicionar records each legacy shop and returns its Id.
            lojasSql.Setup(r => r.Adicionar(It.IsAny<Loja>())).Returns((Loja l) => { adicionadas.Add(l); return l.Id; });
            var segmentos = new Mock<Sql.IMembroSegmentoRepository>();
            var segmento = Guid.NewGuid();
            var service = Wiring.LojaOld(lojasSql.Object, segmentos: segmentos.Object);

            // A company: CNPJ, e-mail and password are given. The second shop is a person with no
            // password.
            var comSegmento = service.Adicionar(new LojaRequest { CompanyName = "Loja Um", CompanyCnpj = "11.222.333/0001-44", Email = "Um@Loja.test", Password = "um-123", AccountManager = "site", SegmentId = segmento });
            service.Adicionar(new LojaRequest { FirstName = "Rui", Document = "123.456.789-01", Username = "rui@loja.test", Email = "rui@loja.test", AccountManager = "site" });

            // Cpf takes the CNPJ digits or the document digits, and Usuario is the lowercased
            // e-mail.
            Assert.Equal(new[] { ("11222333000144", "um@loja.test"), ("12345678901", "rui@loja.test") }, adicionadas.Select(l => (l.Cpf, l.Usuario)));
            Assert.Equal("um-123".EncryptOne(), adicionadas[0].Senha);
            // Each legacy shop gets these two fixed ids and the Loja profile.
            Assert.All(adicionadas, l => Assert.Equal((Guid.Parse("aa69512d-b902-4b3a-9861-e0ca02950e97"), Guid.Parse("fd6739d5-3602-4b96-8985-33126404c628"), SettingsEnum.Perfil.Loja),
                (l.MembroNosEncontrouId.Value, l.MembroFiliaisId.Value, l.Perfil)));
            // Without a password, an 8-character one is generated and stored encrypted.
            Assert.Equal(8, adicionadas[1].Senha.DecryptOne().Length);
            // A segment link is added only for the shop that sent SegmentId.
            segmentos.Verify(r => r.Adicionar(It.Is<MembroSegmento>(s => s.MembroId == comSegmento && s.SegmentoId == segmento && s.ResponsavelCadastro == "site")), Times.Once);
        }

        [Fact]
        public void The_li_recommended_shops_are_registered_skipping_those_whose_email_is_taken()
        {
            var lojasSql = new Mock<Sql.ILojaRepository>();
            // This e-mail already belongs to a legacy shop.
            lojasSql.Setup(r => r.ObterPorUsuario("ja@loja.test")).Returns(new Loja());
            var lojas = new Mock<PostgreSql.ILojaRepository>();
            lojas.Setup(r => r.ObterLojasDaLI()).Returns(new[]
            {
                new LojaPostgreSql { RazaoSocial = "LI Um", Cnpj = "11222333000144", Email = "li@loja.test", Usuario = "li@loja.test", Senha = "s1", ResponsavelCadastro = "li" },
                new LojaPostgreSql { RazaoSocial = "LI Dois", Cnpj = "55666777000188", Email = "ja@loja.test", Usuario = "ja@loja.test", Senha = "s2", ResponsavelCadastro = "li" }
            });

            Wiring.LojaOld(lojasSql.Object, lojas.Object).CadastrarLojasLIRecomendadoParaFidelidade();

            // Exactly one insert: the shop with the taken e-mail is skipped.
            lojasSql.Verify(r => r.Adicionar(It.IsAny<Loja>()), Times.Once);
            // The copy keeps the company name and username, with the CNPJ as Cpf.
            lojasSql.Verify(r => r.Adicionar(It.Is<Loja>(l => l.RazaoSocial == "LI Um" && l.Usuario == "li@loja.test" && l.Cpf == "11222333000144")));
        }

        [Fact]
        public void Legacy_login_by_id_decrypts_the_stored_password_and_only_the_company_domain_enters_as_admin()
        {
            var lojasSql = new Mock<Sql.ILojaRepository>();
            // The legacy shop stores its password encrypted.
            var antiga = new Loja { Id = Guid.NewGuid(), Usuario = "dona@loja.test", Senha = "segredo".EncryptOne() };
            lojasSql.Setup(r => r.ObterPorId(antiga.Id)).Returns(antiga);
            var loja = Ativa("dona@loja.test", "segredo");
            // Matches the new login only with the username and the encrypted password. LoginPorId
            // must therefore decrypt the legacy password and encrypt it again.
            _lojas.Setup(r => r.Login(It.Is<LojaPostgreSql>(q => q.Usuario == "dona@loja.test" && q.Senha == "segredo".EncryptOne()))).Returns(loja);
            var service = Wiring.LojaOld(lojasSql.Object, _lojas.Object);

            // The legacy id leads to the new shop's login.
            Assert.Equal(loja.Id, service.LoginPorId(antiga.Id).StoreId);
            // This address is refused with this message.
            Assert.Equal("Nenhum usuário encontrado.", Assert.Throws<UnauthorizedAccessException>(() => service.Login("alguem@gmail.test")).Message);
        }
    }
}
