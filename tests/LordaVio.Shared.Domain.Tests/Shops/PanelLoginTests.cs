/*
 * Checks panel login for shops, attendants and internal users against both ILoginService
 * implementations, the application one and the Autenticar one. ShopAccounts holds the accounts and
 * the shared container. Tests create accounts, log in through the class under test, and then check
 * the returned access data and the ValidarAcesso token check. They also check the repository calls
 * made and the messages of refused logins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;
using LoginAplicacao = LordaVio.Shared.Domain.Application.LoginService;
using LoginAutenticar = LordaVio.Shared.Domain.Application.Autenticar.LoginService;
using UsuarioInternoService = LordaVio.Shared.Domain.Application.UsuarioInternoService;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class PanelLoginTests
    {
        private readonly ShopAccounts _contas = new ShopAccounts();

        /// <summary>
        /// Resolves the concrete class from the container and casts it, so one theory runs the same
        /// scenario against either implementation.
        /// </summary>
        private ILoginService Login(Type classe) => (ILoginService)_contas.Container.Get(classe);

        /// <summary>
        /// App is always Fidelidade. StoreId is set only when an internal user enters a given shop.
        /// </summary>
        private static LoginViewModel Entrada(string usuario, string senha, string lojaId = null)
            => new LoginViewModel { Username = usuario, Password = senha, App = (int)SettingsEnum.Aplicativos.Fidelidade, StoreId = lojaId };

        [Theory]
        [InlineData(typeof(LoginAplicacao))]
        [InlineData(typeof(LoginAutenticar))]
        public void A_shop_and_the_attendant_it_registers_log_into_the_panel_and_their_tokens_pass_the_access_check(Type classe)
        {
            var loja = _contas.NovaLoja("senha-loja");
            var atendentes = _contas.Container.Get<IAtendenteService>();
            // Replacing "@" gives the attendant an email different from the shop's login, with a
            // mixed-case "Caixa-" prefix.
            atendentes.Adicionar(new AtendenteViewModel { StoreId = loja.Id, Email = "Caixa-" + loja.Usuario.Replace("@", "@x"), Name = "joana dias", Password = "senha-caixa", Menu = "dashboard,clientes", AccountManager = loja.Usuario });
            // Registering stored exactly one attendant in the fake accounts.
            var atendente = _contas.Atendentes.Single();

            // The shop user is upper-cased and still logs in, so the user match ignores case.
            var daLoja = Login(classe).Login(Entrada(loja.Usuario.ToUpper(), "senha-loja"));
            var doAtendente = Login(classe).Login(Entrada(atendente.Email, "senha-caixa"));
            // Tokens are checked with a "Jwt " prefix. If ValidarAcesso throws, the test fails.
            Login(classe).ValidarAcesso("Jwt " + daLoja.AccessToken);
            Login(classe).ValidarAcesso("Jwt " + doAtendente.AccessToken);

            Assert.Equal((loja.Id, loja.Usuario, (int)SettingsEnum.Perfil.Loja, "Casa da Marta", false), (daLoja.StoreId, daLoja.Username, daLoja.ProfileId, daLoja.CompanyName, daLoja.Internal.Value));
            // The attendant gets profile 10, and its name, upper-cased, becomes CompanyName.
            Assert.Equal((loja.Id, atendente.Email, 10, "JOANA DIAS"), (doAtendente.StoreId, doAtendente.Username, doAtendente.ProfileId, doAtendente.CompanyName));
            // The stored password is the EncryptOne form, while ObterPorUsuario further down gives
            // back the password as registered.
            Assert.Equal(Util.EncryptOne("senha-caixa"), atendente.Senha);
            _contas.Container.Repo<Interfaces.Repositories.PostgreSql.ILojaRepository>().Verify(x => x.ObterPorId(It.Is<LojaPostgreSql>(l => l.Id == loja.Id)));
            _contas.Container.Repo<IAtendenteRepository>().Verify(x => x.Obter(atendente.Id));
            // The menu lookup finds the attendant even with the email upper-cased.
            Assert.Equal("dashboard,clientes", atendentes.ObterMenu(new AtendenteViewModel { Email = atendente.Email.ToUpper(), StoreId = loja.Id }));
            Assert.Equal(new[] { atendente.Id }, atendentes.ListarPor(new AtendenteViewModel { StoreId = loja.Id }).Select(x => x.Id));
            Assert.Equal("senha-caixa", atendentes.ObterPorUsuario(new AtendenteViewModel { Email = atendente.Email, StoreId = loja.Id }).Senha);
        }

        /// <summary>
        /// Four refusal cases for each implementation, each with a fragment of the expected
        /// message.
        /// </summary>
        public static IEnumerable<object[]> Recusas()
        {
            foreach (var classe in new[] { typeof(LoginAplicacao), typeof(LoginAutenticar) })
            {
                yield return new object[] { classe, "duplicate", "duplicado" };
                yield return new object[] { classe, "unknown", "Nenhum usuário encontrado" };
                yield return new object[] { classe, "wrong-password", "Loja não encontrada ou inativa" };
                yield return new object[] { classe, "master-profile", "Seu perfil de usuário não tem acesso" };
            }
        }

        [Theory]
        [MemberData(nameof(Recusas))]
        public void The_panel_refuses_duplicate_unknown_wrong_password_and_non_shop_profile_logins(Type classe, string caso, string mensagem)
        {
            // Only the master-profile case creates a shop with the Master profile.
            var loja = _contas.NovaLoja("senha-loja", caso == "master-profile" ? SettingsEnum.Perfil.Master : SettingsEnum.Perfil.Loja);
            // Giving an attendant the shop's email makes the login match two accounts.
            if (caso == "duplicate")
                _contas.NovoAtendente(loja.Id, "senha-loja").Email = loja.Usuario;
            // A prefixed user name matches no account. The wrong-password case sends "outra"
            // instead.
            var usuario = caso == "unknown" ? "ninguem-" + loja.Usuario : loja.Usuario;

            // ThrowsAny accepts any exception type; only the message is checked.
            var erro = Assert.ThrowsAny<Exception>(() => Login(classe).Login(Entrada(usuario, caso == "wrong-password" ? "outra" : "senha-loja")));

            Assert.Contains(mensagem, erro.Message);
        }

        [Theory]
        [InlineData("senha-interna", null)]
        [InlineData("errada", "Nenhum usuário encontrado.")]
        public void An_internal_user_enters_a_shop_panel_with_its_own_password(string senha, string erro)
        {
            var loja = _contas.NovaLoja("senha-loja");
            var interno = _contas.NovoInterno("senha-interna");
            // Logs in with the internal user's email and password, naming the target shop by its
            // id.
            var entrada = Entrada(interno.Email, senha, loja.Id.ToString());

            if (erro != null)
            {
                // A wrong internal password fails with exactly the "no user found" message.
                Assert.Equal(erro, Assert.Throws<Exception>(() => Login(typeof(LoginAplicacao)).Login(entrada)).Message);
                return;
            }

            var acesso = Login(typeof(LoginAplicacao)).Login(entrada);

            // Access is granted to the named shop and flagged as internal.
            Assert.Equal((loja.Id, interno.Email, true), (acesso.StoreId, acesso.Username, acesso.Internal.Value));
        }

        [Fact]
        public void An_attendant_cannot_take_a_shop_email_and_an_internal_user_is_deactivated_by_email()
        {
            var loja = _contas.NovaLoja("senha-loja");
            var internos = _contas.Container.Get<UsuarioInternoService>();

            // An attendant cannot use the shop's email; the refusal stores nothing.
            var erro = Assert.Throws<Exception>(() => _contas.Container.Get<IAtendenteService>().Adicionar(new AtendenteViewModel { StoreId = loja.Id, Email = loja.Usuario, Name = "x", Password = "y", AccountManager = "z" }));
            internos.InativarPorEmail("rita@lordavio.com.br");

            Assert.Contains("já está sendo utilizado", erro.Message);
            Assert.Empty(_contas.Atendentes);
            // A blank email is refused with its own message.
            Assert.Equal("Informe o e-mail", Assert.Throws<Exception>(() => internos.InativarPorEmail(" ")).Message);
            _contas.Container.Repo<IUsuarioInternoRepository>().Verify(x => x.InativarPorEmail("rita@lordavio.com.br"), Times.Once);
        }
    }
}
