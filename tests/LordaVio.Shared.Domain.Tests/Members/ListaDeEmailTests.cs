/*
 * Tests for the e-mail domain blacklist and whitelist services over Mongo repository mocks. The
 * tests cover three behaviours: reading a whole list page by page, adding a domain (refreshing it
 * if known, storing it if new), and building a paged view with totals. Each service takes only its
 * repository, and the domain field is random per instance, so setups keyed on it cannot match
 * across tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using Moq;
using Xunit;
using Mongo = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>The e-mail domains blacklist and whitelist.</summary>
    public class ListaDeEmailTests
    {
        private readonly Mock<Mongo.IBlackListEmailRepository> _negra = new Mock<Mongo.IBlackListEmailRepository>();
        private readonly Mock<Mongo.IWhitelistRepository> _branca = new Mock<Mongo.IWhitelistRepository>();
        /// <summary>
        /// Guid "N" format is lowercase hex, so this domain is already lowercase, which the
        /// uppercase lookups below rely on.
        /// </summary>
        private readonly string _dominio = Guid.NewGuid().ToString("N") + ".test";

        [Fact]
        public void Both_lists_are_read_page_by_page_to_the_end()
        {
            // The catch-all empty list is set first, so the specific offset setups after it take
            // precedence. Any offset not listed returns an empty page.
            _negra.Setup(r => r.Listar(It.IsAny<BlackListEmail>(), It.IsAny<int>(), It.IsAny<int>())).Returns(new List<BlackListEmail>());
            // Blacklist pages of 2: offset 0 returns 2 rows and offset 2 returns 1. The offset
            // advances by the page size.
            _negra.Setup(r => r.Listar(It.IsAny<BlackListEmail>(), 0, 2)).Returns(new List<BlackListEmail> { new BlackListEmail { Domain = "a.test" }, new BlackListEmail { Domain = "b.test" } });
            _negra.Setup(r => r.Listar(It.IsAny<BlackListEmail>(), 2, 2)).Returns(new List<BlackListEmail> { new BlackListEmail { Domain = "c.test" } });
            _branca.Setup(r => r.Listar(It.IsAny<Whitelist>(), It.IsAny<int>(), It.IsAny<int>())).Returns(new List<Whitelist>());
            // Whitelist pages of 1 starting at 10: offsets 10 and 11 return one row each, so every
            // page is full and reading has to continue past them.
            _branca.Setup(r => r.Listar(It.IsAny<Whitelist>(), 10, 1)).Returns(new List<Whitelist> { new Whitelist { Domain = "d.test" } });
            _branca.Setup(r => r.Listar(It.IsAny<Whitelist>(), 11, 1)).Returns(new List<Whitelist> { new Whitelist { Domain = "e.test" } });

            var negra = new BlackListEmailService(_negra.Object).Listar(null, 0, 2);
            var branca = new WhitelistService(_branca.Object).Listar(null, 10, 1);

            // The pages are concatenated in offset order into one result.
            Assert.Equal(new[] { "a.test", "b.test", "c.test" }, negra.Select(x => x.Domain));
            Assert.Equal(new[] { "d.test", "e.test" }, branca.Select(x => x.Domain));
        }

        [Fact]
        public void Adding_a_known_domain_refreshes_it_and_a_new_domain_is_stored()
        {
            var conhecido = new BlackListEmail { Domain = _dominio, AccountManager = "origem" };
            // Obter matches only the lowercase domain.
            _negra.Setup(r => r.Obter(It.Is<BlackListEmail>(q => q.Domain == _dominio))).Returns(conhecido);
            var branco = new Whitelist { Domain = _dominio };
            _branca.Setup(r => r.Obter(It.Is<Whitelist>(q => q.Domain == _dominio))).Returns(branco);
            var negra = new BlackListEmailService(_negra.Object);
            var branca = new WhitelistService(_branca.Object);

            // Sent uppercase yet matched to the known entry, so the domain is lowercased before
            // the lookup.
            negra.Adicionar(new BlackListEmail { Domain = _dominio.ToUpperInvariant(), AccountManager = "suporte" });
            negra.Adicionar(new BlackListEmail { Domain = "novo-" + _dominio, AccountManager = "suporte" });
            branca.Adicionar(new Whitelist { Domain = _dominio.ToUpperInvariant(), AccountManager = "suporte" });

            // The known entry is updated, not re-added. AccountManager goes into AnswerChange and
            // DataChange is set.
            _negra.Verify(r => r.Atualizar(It.Is<BlackListEmail>(x => x == conhecido && x.AnswerChange == "suporte" && x.DataChange != null)));
            // A new domain is stored with DateRegister set.
            _negra.Verify(r => r.Adicionar(It.Is<BlackListEmail>(x => x.Domain == "novo-" + _dominio && x.DateRegister != default)));
            // Exactly one blacklist insert, so the uppercase known domain was not inserted again.
            _negra.Verify(r => r.Adicionar(It.IsAny<BlackListEmail>()), Times.Once);
            _branca.Verify(r => r.Atualizar(It.Is<Whitelist>(x => x == branco && x.AnswerChange == "suporte")));
            _branca.Verify(r => r.Adicionar(It.IsAny<Whitelist>()), Times.Never);
            // Obter by view model hands back the repository's entity itself.
            Assert.Same(branco, branca.Obter(new WhitelistViewModel { Domain = _dominio }));
        }

        [Fact]
        public void A_page_of_either_list_reports_its_total_limit_and_offset()
        {
            // Repository arguments are offset 40, then limit 20.
            _negra.Setup(r => r.ListarPaginado(It.Is<BlackListEmail>(q => q.Domain == _dominio), 40, 20)).Returns(new List<BlackListEmail> { new BlackListEmail(), new BlackListEmail() });
            _negra.Setup(r => r.Count(It.Is<BlackListEmail>(q => q.Domain == _dominio))).Returns(42);
            _branca.Setup(r => r.ListarPaginado(It.Is<Whitelist>(q => q.Domain == _dominio), 40, 20)).Returns(new List<Whitelist> { new Whitelist() });
            _branca.Setup(r => r.Count(It.Is<Whitelist>(q => q.Domain == _dominio))).Returns(41);

            var negra = new BlackListEmailService(_negra.Object).ListarPor(_dominio, 40, 20);
            var branca = new WhitelistService(_branca.Object).ListarPor(_dominio, 40, 20);

            // ListarPor(domain, 40, 20) maps to Offset 40 and Limit 20. Total comes from Count
            // (42), and Returned is the size of the page (2), all as long.
            Assert.Equal((42L, 20L, 40L, 2L), (negra.Total, negra.Limit, negra.Offset, negra.Returned));
            Assert.Equal((41L, 20L, 40L, 1L), (branca.Total, branca.Limit, branca.Offset, branca.Returned));
        }
    }
}
