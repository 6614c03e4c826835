/*
 * Covers two lookup-list services. The language-aware IEnumsService writes a value into one table
 * per language and lists grouped values from the table of the caller's language. The legacy
 * IEnumsService builds its lists from partner groups, segments, prize categories and "how found
 * us" entries, plus fixed values. Repositories are container mocks, and each test sets up only the
 * calls it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using Moq;
using Xunit;
using IEnumsServiceLegado = LordaVio.Shared.Domain.Interfaces.Services.IEnumsService;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class LookupListsTests
    {
        private readonly Container _container = new Container();

        [Fact]
        public void A_lookup_value_is_written_to_each_language_table_and_listed_by_group_from_the_caller_language()
        {
            // Records the table, group and code of every write.
            var tabelas = new List<(string Tabela, string EnumId, string Codigo)>();
            var enumRepo = _container.Repo<IEnumRepository>();
            enumRepo.Setup(x => x.Adicionar(It.IsAny<EnumPostgreSql>())).Callback<EnumPostgreSql>(e => tabelas.Add((e.Table, e.EnumId, e.Codigo)));
            // The group names differ in letter case; "segmento" and "Segmento" both end up in the
            // Segmento list.
            var linhas = new[]
            {
                new EnumPostgreSql { EnumId = "segmento", Codigo = "moda", Descricao = "Fashion" },
                new EnumPostgreSql { EnumId = "Segmento", Codigo = "pet", Descricao = "Pets" },
                new EnumPostgreSql { EnumId = "parceiros", Codigo = "tray", Descricao = "Tray" },
                new EnumPostgreSql { EnumId = "Plano", Codigo = "ouro", Descricao = "Gold" }
            };
            // The mock answers only for the "enumenus" table, so the listing returning these rows
            // shows that SetLocalizers("en-us") picks that table.
            enumRepo.Setup(x => x.Listar(It.Is<EnumPostgreSql>(e => e.Table == "enumenus"))).Returns(linhas);
            var servico = _container.Get<IEnumsService>();

            // Given in upper case, it is stored lowercased in each of the four tables.
            servico.Adicionar(new EnumPostgreSql { EnumId = "SEGMENTO", Codigo = "MODA", Descricao = "Moda" });
            servico.SetLocalizers("en-us");
            var listas = servico.Listar();

            // One write per language, in the order pt-br, en-us, es-es, fr-fr.
            Assert.Equal(new[] { "enumptbr", "enumenus", "enumeses", "enumfrfr" }, tabelas.Select(x => x.Tabela));
            Assert.All(tabelas, x => Assert.Equal(("segmento", "moda"), (x.EnumId, x.Codigo)));
            Assert.Equal(new[] { "moda:Fashion", "pet:Pets" }, listas.Segmento.Select(x => x.Id + ":" + x.Descricao));
            Assert.Equal(new[] { "tray" }, listas.Parceiros.Select(x => x.Id));
            Assert.Equal(new[] { "ouro" }, listas.Plans.Select(x => x.Id));
            // No row has a currency-type group, so that list is empty rather than missing.
            Assert.Empty(listas.TipoMoeda);
        }

        [Fact]
        public void The_legacy_lists_join_the_fixed_values_with_the_partner_groups_segments_categories_and_how_found_us()
        {
            // Backs the partner-group mock: Adicionar appends, and Listar returns the whole list
            // whatever the filter.
            var grupos = new List<GrupoParceiroPostgreSql>();
            var grupoRepo = _container.Repo<IGrupoParceiroRepository>();
            grupoRepo.Setup(x => x.Adicionar(It.IsAny<GrupoParceiroPostgreSql>())).Callback<GrupoParceiroPostgreSql>(grupos.Add);
            grupoRepo.Setup(x => x.Listar(It.IsAny<GrupoParceiroPostgreSql>())).Returns(grupos);
            _container.Repo<ISegmentoRepository>().Setup(x => x.ListarTodos()).Returns(new[] { new SegmentoSqlite { Nome = "Moda" }, new SegmentoSqlite { Nome = "Pet" } });
            _container.Repo<IPremioCategoriaRepository>().Setup(x => x.ListarTodos()).Returns(new[] { new PremioCategoriaSqlite { Id = "c1", Nome = "Brindes" } });
            _container.Repo<IMembroNosEncontrouRepository>().Setup(x => x.ListarTodos()).Returns(new[] { new MembroNosEncontrouSqlite { Id = "n1", Descricao = "Instagram" } });
            var grupoParceiro = _container.Get<IGrupoParceiroService>();

            grupoParceiro.Adicionar(new GrupoParceiroPostgreSql { Nome = "Plataformas" });
            grupoParceiro.Adicionar(new GrupoParceiroPostgreSql { Nome = "ERPs" });
            var listas = _container.Get<IEnumsServiceLegado>().Listar();

            // Partner entries pair each group's Id with its Nome, in insertion order. The Ids are
            // whatever the service assigned when adding.
            Assert.Equal(grupos.Select(x => x.Id.ToString() + ":" + x.Nome), listas.Parceiros.Select(x => x.Id + ":" + x.Descricao));
            Assert.Equal(new[] { "Moda", "Pet" }, listas.Segmento.Select(x => x.Descricao));
            Assert.Equal(new[] { "c1:Brindes" }, listas.PremioCategoria.Select(x => x.Id + ":" + x.Descricao));
            Assert.Equal(new[] { "n1:Instagram" }, listas.MembroNosEncontrou.Select(x => x.Id + ":" + x.Descricao));
            // Plans come from three fixed values, not from a repository.
            Assert.Equal(3, listas.Plans.Count);
            // The first listed group is the first one added, because the mock returns the list
            // unchanged.
            Assert.Equal("Plataformas", grupoParceiro.Listar(new GrupoParceiroPostgreSql()).First().Nome);
        }
    }
}
