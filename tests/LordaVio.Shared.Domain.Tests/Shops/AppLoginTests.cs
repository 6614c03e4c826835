using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class AppLoginTests
    {
        private readonly ShopAccounts _contas = new ShopAccounts();

        /// <summary>
        /// Single throws if no registered IAutenticarService, or more than one, claims this app.
        /// </summary>
        private IAutenticarService Produto(SettingsEnum.App app)
            => _contas.Container.Get<IEnumerable<IAutenticarService>>().Single(x => x.Aplicativo == (int)app);

        private static LoginViewModel Entrada(string usuario, string senha, Guid? lojaId = null)
            => new LoginViewModel { Username = usuario, Password = senha, StoreId = lojaId?.ToString() };

        [Fact]
        public void A_shop_logging_into_the_loyalty_app_and_Bufunfa_Extra_registers_each_app_once_and_gets_its_token()
        {
            var loja = _contas.NovaLoja("senha-loja");

            var fidelidade = Produto(SettingsEnum.App.ProgramaFidelidade).Login(Entrada(loja.Usuario, "senha-loja"));
            var extra = Produto(SettingsEnum.App.Extra).Login(Entrada(loja.Usuario, "senha-loja"));
            // This repeats the loyalty login, so a second login must not register the app again.
            Produto(SettingsEnum.App.ProgramaFidelidade).Login(Entrada(loja.Usuario, "senha-loja"));

            Assert.All(new[] { fidelidade, extra }, a => Assert.Equal((loja.Id, loja.Usuario, (int)SettingsEnum.Perfil.Loja), (a.StoreId, a.Username, a.ProfileId)));
            Assert.All(new[] { fidelidade, extra }, a => Assert.Equal(loja.Id.ToString(), new JwtHelper().ObterMembroClienteId(a.AccessToken)));
            // There are exactly two app rows, in first-login order. This shows the repeated login
            // added nothing.
            Assert.Equal(new[] { SettingsEnum.App.ProgramaFidelidade, SettingsEnum.App.Extra }, _contas.Apps.Select(x => x.Tipo));
            Assert.All(_contas.Apps, x => Assert.True(x.MembroPaiId == loja.Id && x.Ativo));
        }

        [Theory]
        [InlineData(SettingsEnum.App.ProgramaFidelidade)]
        [InlineData(SettingsEnum.App.Extra)]
        public void A_product_whose_app_the_shop_has_deactivated_refuses_the_login(SettingsEnum.App app)
        {
            var loja = _contas.NovaLoja("senha-loja");
            // The app row exists but is inactive before the first login. Login must refuse it
            // instead of registering a fresh active row.
            _contas.Apps.Add(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = app, Ativo = false });

            var erro = Assert.Throws<UnauthorizedAccessException>(() => Produto(app).Login(Entrada(loja.Usuario, "senha-loja")));

            Assert.Equal("Desculpe, sua conta está inativa.", erro.Message);
        }

        [Fact]
        public void The_loyalty_app_lets_an_attendant_and_an_internal_user_into_the_shop()
        {
            var loja = _contas.NovaLoja("senha-loja");
            var atendente = _contas.NovoAtendente(loja.Id, "senha-caixa");
            var interno = _contas.NovoInterno("senha-interna");
            // The loyalty app is registered and active for the shop before anyone logs in on its
            // behalf.
            _contas.Apps.Add(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.ProgramaFidelidade, Ativo = true });
            var app = Produto(SettingsEnum.App.ProgramaFidelidade);

            var doAtendente = app.Login(Entrada(atendente.Email, "senha-caixa", loja.Id));
            var doInterno = app.Login(Entrada(interno.Email, "senha-interna", loja.Id));

            // An attendant logs in under the shop's id with profile 10.
            Assert.Equal((loja.Id, 10), (doAtendente.StoreId, doAtendente.ProfileId));
            Assert.Equal((loja.Id, interno.Email, true), (doInterno.StoreId, doInterno.Username, doInterno.Internal.Value));
            // An internal user with a wrong password is refused, not let in.
            Assert.Throws<UnauthorizedAccessException>(() => app.Login(Entrada(interno.Email, "errada", loja.Id)));
        }

        [Theory]
        [InlineData(1, false, null)]
        [InlineData(2, false, null)]
        [InlineData(2, true, "Loja não encontrada ou inativa")]
        [InlineData(3, false, "Serviço não encontrado")]
        public void The_panel_login_goes_through_the_app_the_caller_names(int app, bool interno, string erro)
        {
            var loja = _contas.NovaLoja("senha-loja");
            // The internal user shares the shop's password, so the user's identity is the only
            // difference between the cases.
            var usuario = interno ? _contas.NovoInterno("senha-loja").Email : loja.Usuario;
            var lojas = _contas.Container.Get<ILojaService>();

            // App 1 and app 2 accept the shop. App 2 refuses an internal user. App 3 has no
            // service behind it.
            if (erro != null)
            {
                Assert.Equal(erro, Assert.Throws<UnauthorizedAccessException>(() => lojas.Login(usuario, "senha-loja", app, loja.Id.ToString())).Message);
                return;
            }

            Assert.Equal(loja.Id, lojas.Login(usuario, "senha-loja", app, loja.Id.ToString()).StoreId);
        }
    }
}
