/*
 * Tests for three areas: the installed-apps service, the admin menu tree built from flat rows, and
 * the app store's banner upload. The installed-apps service is composed from a PostgreSQL
 * repository mock and a legacy SQL Server domain service over its own mock. xUnit builds a new
 * instance of the class for each test, so the shop id and both mocks start fresh every time. Tests
 * add their setups to these shared mocks before calling Apps(), and Verify checks the calls
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Xunit;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>The apps a shop installed, the app store, the admin menu.</summary>
    public class AplicativosTests
    {
        /// <summary>
        /// Shop id used as MembroPaiId for every app in a test, so setups can match on it.
        /// </summary>
        private readonly Guid _loja = Guid.NewGuid();
        private readonly Mock<PostgreSql.IMeusAplicativosRepository> _apps = new Mock<PostgreSql.IMeusAplicativosRepository>();
        private readonly Mock<Sql.IMeusAplicativosRepository> _appsSql = new Mock<Sql.IMeusAplicativosRepository>();

        /// <summary>
        /// Builds the application service with the legacy domain service over _appsSql. The mock
        /// objects come from the fields, so setups made before or after this call both apply.
        /// </summary>
        private Application.MeusAplicativosService Apps()
            => new Application.MeusAplicativosService(_apps.Object, new Services.MeusAplicativosService(_appsSql.Object));

        /// <summary>
        /// A row with a parent gets MenuId and SubMenu set, and Href is "/" plus the lowercased
        /// name, e.g. "Lista" gives "/lista". Each row gets a fresh Id, so children point to their
        /// parent through pai.
        /// </summary>
        private static MenuPostgreSql Item(string nome, Guid? pai = null, bool menu = false)
            => new MenuPostgreSql { Id = Guid.NewGuid(), Nome = nome, MenuId = pai, EMenu = menu, SubMenu = pai != null, Href = "/" + nome.ToLowerInvariant() };

        [Fact]
        public void The_admin_menu_is_built_as_a_tree_from_its_rows()
        {
            // Clientes is a top menu with a leaf (Lista) and a nested group (Relatorios holding
            // Aniversariantes and Inativos). Premios and Ajuda are top rows with no children, and
            // only Ajuda has EMenu false.
            var clientes = Item("Clientes", menu: true);
            var relatorios = Item("Relatorios", clientes.Id);
            var linhas = new[]
            {
                clientes, Item("Lista", clientes.Id), relatorios, Item("Aniversariantes", relatorios.Id), Item("Inativos", relatorios.Id),
                Item("Premios", menu: true), Item("Ajuda")
            };
            var repo = new Mock<PostgreSql.IMenuRepository>();
            repo.Setup(r => r.Listar(It.IsAny<MenuPostgreSql>())).Returns(linhas);

            var menu = new MenuService(repo.Object).Listar(new MenuPostgreSql()).ToList();

            // Only the parentless rows become top entries, in the order they came from the
            // repository.
            Assert.Equal(new[] { "Clientes", "Premios", "Ajuda" }, menu.Select(x => x.Menu.Name));
            Assert.Equal(new[] { true, true, false }, menu.Select(x => x.Menu.Ismenu));
            // A leaf submenu entry carries Detail and no Childmenu. A group entry carries
            // Childmenu and Childsubmenu and a null Detail, so callers must check which one is
            // set.
            var (lista, grupo) = (menu[0].Submenu[0], menu[0].Submenu[1]);
            Assert.Equal(("Lista", "/lista", null), (lista.Detail.Name, lista.Detail.Href, lista.Childmenu));
            Assert.Null(grupo.Detail);
            Assert.Equal("Relatorios", grupo.Childmenu.Name);
            Assert.Equal(new[] { "Aniversariantes", "Inativos" }, grupo.Childsubmenu.Select(x => x.Childdetail.Name));
            Assert.Empty(menu[1].Submenu);
            Assert.Empty(menu[2].Submenu);
        }

        [Fact]
        public void An_installed_app_is_updated_in_place_and_a_new_one_is_stored()
        {
            // Already installed but inactive. The update later in the test must flip Ativo on this
            // same object.
            var instalado = new MeusAplicativosPostgreSql { MembroPaiId = _loja, Tipo = SettingsEnum.App.NPS, Ativo = false, ResponsavelCadastro = "cadastro" };
            // Obter returns this row only for this shop with type NPS. For Extra the mock returns
            // null, so that Adicionar takes the insert path.
            _apps.Setup(r => r.Obter(It.Is<MeusAplicativosPostgreSql>(a => a.MembroPaiId == _loja && a.Tipo == SettingsEnum.App.NPS))).Returns(instalado);
            var service = Apps();

            service.Adicionar(new MeusAplicativosPostgreSql { MembroPaiId = _loja, Tipo = SettingsEnum.App.NPS, Ativo = true, CodigoHtmlParceiro = "<div/>", ResponsavelCadastro = "painel" });
            var novo = new MeusAplicativosPostgreSql { MembroPaiId = _loja, Tipo = SettingsEnum.App.Extra, ResponsavelCadastro = "painel" };
            service.Adicionar(novo);

            // The existing object is updated in place and saved again, not a new one. The
            // request's ResponsavelCadastro ("painel") ends up in ResponsavelAlteracao, and Ativo
            // and CodigoHtmlParceiro are copied over.
            _apps.Verify(r => r.Adicionar(It.Is<MeusAplicativosPostgreSql>(a => a == instalado && a.Ativo && a.CodigoHtmlParceiro == "<div/>" && a.ResponsavelAlteracao == "painel")));
            _apps.Verify(r => r.Adicionar(novo));
            // AppAtivo reads through Obter: NPS finds the updated row (Ativo now true), while
            // Extra finds nothing and answers false.
            Assert.True(service.AppAtivo(new MeusAplicativosPostgreSql { MembroPaiId = _loja, Tipo = SettingsEnum.App.NPS }));
            Assert.False(service.AppAtivo(new MeusAplicativosPostgreSql { MembroPaiId = _loja, Tipo = SettingsEnum.App.Extra }));
            // An empty app fails with all three missing fields listed in one message, in this
            // order.
            Assert.Equal("Campo obrigatório não informado: Loja id, Tipo, Responsável cadastro.",
                Assert.Throws<Exception>(() => service.Adicionar(new MeusAplicativosPostgreSql())).Message);
        }

        [Fact]
        public void Migrating_copies_each_legacy_app_and_skips_one_that_fails()
        {
            // Three legacy rows. The second one is made to fail when copied.
            var antigos = new[]
            {
                new MeusAplicativos { Id = Guid.NewGuid(), MembroPaiId = _loja, Tipo = SettingsEnum.App.NPS, CodigoHtmlParceiro = "<nps/>", Ativo = true },
                new MeusAplicativos { Id = Guid.NewGuid(), MembroPaiId = _loja, Tipo = SettingsEnum.App.Extra },
                new MeusAplicativos { Id = Guid.NewGuid(), MembroPaiId = _loja, Tipo = SettingsEnum.App.PersonalizarApp }
            };
            _appsSql.Setup(r => r.Listar()).Returns(antigos);
            var copiados = new List<MeusAplicativosPostgreSql>();
            // The callback throws for Extra to stand for a storage failure. Only rows that get
            // past it are recorded in copiados.
            _apps.Setup(r => r.Adicionar(It.IsAny<MeusAplicativosPostgreSql>())).Callback<MeusAplicativosPostgreSql>(a =>
            {
                if (a.Tipo == SettingsEnum.App.Extra) throw new Exception("falha de rede");
                copiados.Add(a);
            });

            Apps().Migrar();

            // Migrar has to carry on after the failure. Each copy keeps the legacy Id, Tipo and
            // partner HTML, and order is preserved.
            Assert.Equal(new[] { (antigos[0].Id, SettingsEnum.App.NPS, "<nps/>"), (antigos[2].Id, SettingsEnum.App.PersonalizarApp, null) },
                copiados.Select(a => (a.Id, a.Tipo, a.CodigoHtmlParceiro)));
        }

        /// <summary>
        /// Rows: no shop is refused; Inicial with no ResponsavelCadastro is refused; Extra with no
        /// ResponsavelCadastro is accepted. So the responsible person is required only for the
        /// Inicial type.
        /// </summary>
        [Theory]
        [InlineData(false, SettingsEnum.App.Extra, "painel", true)]
        [InlineData(true, SettingsEnum.App.Inicial, null, true)]
        [InlineData(true, SettingsEnum.App.Extra, null, false)]
        public void A_legacy_app_needs_its_shop_and_the_initial_app_who_installed_it(bool comLoja, SettingsEnum.App tipo, string responsavel, bool recusa)
        {
            // Guid.Empty stands for "no shop".
            var app = new MeusAplicativos { MembroPaiId = comLoja ? _loja : Guid.Empty, Tipo = tipo, ResponsavelCadastro = responsavel };
            var service = new Services.MeusAplicativosService(_appsSql.Object);

            if (recusa)
                Assert.Throws<Exception>(() => service.Adicionar(app));
            else
                service.Adicionar(app);

            // A refused app must never reach the repository. An accepted one is stored exactly
            // once.
            _appsSql.Verify(r => r.Adicionar(app), recusa ? Times.Never() : Times.Once());
        }

        [Fact]
        public void The_app_store_uploads_its_banners_and_reads_them_back()
        {
            // Holds the last entity passed to Adicionar.
            LojaDeApps gravado = null;
            var repo = new Mock<PostgreSql.ILojaDeAppsRepository>();
            repo.Setup(r => r.Adicionar(It.IsAny<LojaDeApps>())).Callback<LojaDeApps>(a => gravado = a);
            // Obter returns a JSON round-trip copy of what was stored, so the read is a separate
            // object, as if loaded from storage.
            repo.Setup(r => r.Obter(It.IsAny<LojaDeApps>())).Returns(() => JsonConvert.DeserializeObject<LojaDeApps>(JsonConvert.SerializeObject(gravado)));
            var service = new LojaDeAppsService(repo.Object);
            // Banner URLs are built from the url_cdn environment variable, and this is the folder
            // they are expected under.
            var url = Environment.GetEnvironmentVariable("url_cdn");
            var pasta = url + "files/production/full/partners/store-apps/banners/";

            // Three banner items, the middle one with empty content. The main banner and the items
            // arrive as base64 with their extensions.
            service.Adicionar(new LojaDeApps
            {
                Id = Guid.NewGuid(), Nome = "Clube", BannerPrincipal = Convert.ToBase64String(new byte[] { 9, 9 }), BannerPrincipalExtensao = "png",
                Itens = new List<BannersLojaDeApps> { new BannersLojaDeApps(Convert.ToBase64String(new byte[] { 1 }), "jpg"), new BannersLojaDeApps("", "jpg"), new BannersLojaDeApps(Convert.ToBase64String(new byte[] { 2 }), "png") }
            });
            var lida = service.Obter(new LojaDeApps { Id = gravado.Id });

            Assert.StartsWith(pasta, lida.BannerPrincipal);
            Assert.EndsWith(".png", lida.BannerPrincipal);
            // The item with empty content is dropped, so 3 items come back as 2.
            Assert.Equal(2, lida.Itens.Count);
            // After saving, BannerBase64 holds the banner's URL in the banner folder, and
            // Extension holds the MD5 hash of that URL.
            Assert.All(lida.Itens, i => Assert.Equal((true, i.BannerBase64.GetMd5Hash()), (i.BannerBase64.StartsWith(pasta), i.Extension)));
            // The file is written under cdn_local at the URL's path after the url_cdn prefix. The
            // second kept item holds the bytes { 2 }.
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("cdn_local"), lida.Itens[1].BannerBase64.Substring(url.Length))));
            // Atualizar refuses an empty Id before doing anything else.
            Assert.Equal("Informe o id.", Assert.Throws<Exception>(() => service.Atualizar(new LojaDeApps { Id = Guid.Empty, Itens = new List<BannersLojaDeApps>() })).Message);
        }
    }
}
