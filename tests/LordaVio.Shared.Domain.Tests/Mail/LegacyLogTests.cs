/*
 * Checks that five log services move every entry found in their disk-cache file into their
 * repository, and that the signup log is looked up by document. The Cache helper primes one shared
 * IDiscoCache mock per file name and type. A real DiscoCacheService then reads those lists, and
 * each service's MigrarParaCassandra must hand every cached item to its repository exactly once.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Cache;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Services;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class LegacyLogTests
    {
        /// <summary>
        /// One mock serves every Cache call, so each file name adds its own setup to the same
        /// object that DiscoCacheService reads.
        /// </summary>
        private readonly Mock<IDiscoCache> _cache = new Mock<IDiscoCache>();

        [Fact]
        public void MigrarParaCassandra_StoresEveryLogKeptInItsDiskCacheFile()
        {
            // The lists differ in length (two, three, two, two, two), and each item is verified
            // separately, so a skipped or doubled item fails its Times.Once check.
            var clientes = Cache("LogClienteParceiro.txt", new LogClienteParceiro(), new LogClienteParceiro());
            var vendas = Cache("LogVendasParceiro.txt", new LogVendasParceiro(), new LogVendasParceiro(), new LogVendasParceiro());
            var cadastros = Cache("LogMembroCadastro.txt", new LogMembroCadastro(), new LogMembroCadastro());
            var analises = Cache("loganalisesemanal.txt", new LogAnaliseSemanal(), new LogAnaliseSemanal());
            var aniversarios = Cache("LogAniversariante.txt", new LogAniversariante(), new LogAniversariante());
            var clienteRepositorio = new Mock<ILogClienteParceiroRepository>();
            var vendaRepositorio = new Mock<ILogVendasParceiroRepository>();
            var cadastroRepositorio = new Mock<ILogMembroCadastroRepository>();
            var analiseRepositorio = new Mock<ILogAnaliseSemanalRepository>();
            var aniversarioRepositorio = new Mock<ILogAniversarianteRepository>();
            var disco = new DiscoCacheService(_cache.Object);

            new LogClienteParceiroService(clienteRepositorio.Object, disco).MigrarParaCassandra();
            new LogVendasParceiroService(vendaRepositorio.Object, disco).MigrarParaCassandra();
            new LogMembroCadastroService(cadastroRepositorio.Object, disco).MigrarParaCassandra();
            new LogAnaliseSemanalService(analiseRepositorio.Object, disco).MigrarParaCassandra();
            new LogAniversarianteService(aniversarioRepositorio.Object, disco).MigrarParaCassandra();

            clientes.ForEach(x => clienteRepositorio.Verify(r => r.AdicionarOuAtualizar(x), Times.Once));
            // Sales logs are checked against Adicionar and the other four kinds against
            // AdicionarOuAtualizar, so switching the repository method a service calls fails here.
            vendas.ForEach(x => vendaRepositorio.Verify(r => r.Adicionar(x), Times.Once));
            cadastros.ForEach(x => cadastroRepositorio.Verify(r => r.AdicionarOuAtualizar(x), Times.Once));
            analises.ForEach(x => analiseRepositorio.Verify(r => r.AdicionarOuAtualizar(x), Times.Once));
            aniversarios.ForEach(x => aniversarioRepositorio.Verify(r => r.AdicionarOuAtualizar(x), Times.Once));
        }

        [Fact]
        public void The_signup_log_is_read_by_the_members_document()
        {
            var log = new LogMembroCadastro { Documento = "11122233344" };
            var cadastros = new Mock<ILogMembroCadastroRepository>();
            cadastros.Setup(x => x.Listar("11122233344")).Returns(new[] { log });

            // A null disk cache makes Listar fail if it touches the cache at all, and Assert.Same
            // requires the repository's own instance to come back, not a mapped copy.
            Assert.Same(log, Assert.Single(new LogMembroCadastroService(cadastros.Object, null).Listar("11122233344")));
        }

        /// <summary>
        /// Registers the list as the cache's answer for this file name and type, then returns that
        /// same list so the test can verify each of its items afterwards.
        /// </summary>
        private List<T> Cache<T>(string arquivo, params T[] itens) where T : class
        {
            var lista = new List<T>(itens);
            _cache.Setup(x => x.Listar<T>(arquivo)).Returns(lista);
            return lista;
        }
    }
}
