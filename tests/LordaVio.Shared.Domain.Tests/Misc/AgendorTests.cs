/*
 * Tests the service that adds shops to the CRM partner. The partner-side services are real and
 * read from and write to PartnerStore under the account from the environment, while the shop table
 * is a mock backed by a dictionary from shop Guid to partner id. The constructor's setups let an
 * AtualizarAgendorId write show up in later ObterAgendorPorId reads, so the tests can check which
 * organisation each shop ended up linked to. Every test makes new CNPJs, so organisations left in
 * the store by other tests never match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using LordaVio.Shared.Data.Partners.Outros.Agendor.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Services;
using Moq;
using Xunit;
using ILojaPostgreRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class AgendorTests
    {
        /// <summary>
        /// Account key for every PartnerStore call, read from the agendor_token environment
        /// variable; it is null when the variable is unset.
        /// </summary>
        private static readonly string Conta = Environment.GetEnvironmentVariable("agendor_token");
        private readonly Mock<ILojaRepository> _lojas = new Mock<ILojaRepository>();
        /// <summary>
        /// Partner id per shop; a shop not in the dictionary has never been linked.
        /// </summary>
        private readonly Dictionary<Guid, string> _idsAgendor = new Dictionary<Guid, string>();

        public AgendorTests()
        {
            // the caller's shop table: each shop's Agendor id, as last written
            _lojas.Setup(x => x.ObterAgendorPorId(It.IsAny<Guid>())).Returns<Guid>(id => new Loja { IdAgendor = _idsAgendor.TryGetValue(id, out var agendor) ? agendor : null });
            // Each write overwrites the shop's previous id, so the dictionary holds the last id
            // written.
            _lojas.Setup(x => x.AtualizarAgendorId(It.IsAny<string>(), It.IsAny<Guid>())).Callback<string, Guid>((agendor, id) => _idsAgendor[id] = agendor);
        }

        /// <summary>
        /// Built anew for each call; the shop service inside gets the mocked SQL shop table and an
        /// empty app list.
        /// </summary>
        private AgendorService Servico() => new AgendorService(new OrganizacaoService(), new OrigemService(), new PessoaService(), new TarefaService(),
            new UsuarioService(), new MetricaService(), new SetorService(),
            new LojaOldService(_lojas.Object, new MembroSegmentoService(Mock.Of<IMembroSegmentoRepository>()), Mock.Of<ILojaPostgreRepository>(), new ILojaAplicativoService[0], Mock.Of<IStoreSqliteRepository>()),
            new NegocioService(), new ProdutoService());

        [Fact]
        public void Adicionar_PushesEachNewShopAsAnOrganisationWithItsContactTaskAndDeal()
        {
            var lojas = new[] { Guid.NewGuid(), Guid.NewGuid() };
            // One CNPJ per shop, kept by index so each result can be checked against its own
            // input.
            var cnpjs = lojas.Select(_ => Cnpj()).ToList();

            // The index pairs shop i with cnpjs[i] and tags its task and deal text with i, and
            // ToList runs every Adicionar before any assertion.
            var resultados = lojas.Select((id, i) => Servico().Adicionar(id, new OrganizacaoAdicionarModel { Cnpj = cnpjs[i] }, new PessoaAdicionarModel(),
                new TarefaAdicionarModel { Text = "Ligar para o lojista " + i }, new NegocioAdicionarModel { Title = "Plano anual " + i })).ToList();

            for (var i = 0; i < lojas.Length; i++)
            {
                var organizacao = resultados[i].Data;
                // The organisation keeps only the CNPJ's digits; for example, "12.345.678/0001-90"
                // becomes "12345678000190".
                Assert.Equal(Digitos(cnpjs[i]), organizacao.Cnpj);
                // The shop is linked to the new organisation's numeric id, stored as text.
                Assert.Equal(organizacao.Id.ToString(), _idsAgendor[lojas[i]]);
                // One person is created under the organisation even though the person model passed
                // in is empty.
                Assert.Single(new PessoaService().Obter(new PessoaAdicionarModel { Organization = organizacao.Id }));
                Assert.Equal("Ligar para o lojista " + i, Assert.Single(new TarefaService().Obter((int)organizacao.Id)).Text);
                // The deal is read straight from the partner store's deals list and must be the
                // only one matching this organisation and title.
                Assert.Single(PartnerStore.List<NegocioModel>("Agendor", Conta, "deals"), n => n.Organization == organizacao.Id && n.Title == "Plano anual " + i);
            }
        }

        [Fact]
        public void Adicionar_LinksAShopToTheOrganisationAlreadyHoldingItsCnpj()
        {
            var cnpj = Cnpj();
            // An organisation holding the CNPJ exists before the shop is added.
            var existente = new OrganizacaoService().Adicionar(new OrganizacaoAdicionarModel { Cnpj = cnpj }).Data;
            var loja = Guid.NewGuid();

            Servico().Adicionar(loja, new OrganizacaoAdicionarModel { Cnpj = cnpj }, new PessoaAdicionarModel(), new TarefaAdicionarModel { Text = "Boas-vindas" });

            // The existing organisation is reused: the shop is linked to its id.
            Assert.Equal(existente.Id.ToString(), _idsAgendor[loja]);
            // No second organisation was made for the same CNPJ, and no person was added to the
            // existing one.
            Assert.Single(new OrganizacaoService().Obter(new OrganizacaoAdicionarModel { Cnpj = cnpj }).Data);
            Assert.Empty(new PessoaService().Obter(new PessoaAdicionarModel { Organization = existente.Id }));
            Assert.Equal("Boas-vindas", Assert.Single(new TarefaService().Obter((int)existente.Id)).Text);
        }

        [Fact]
        public void Adicionar_OnlyAddsTheTaskToAShopAlreadyInAgendor()
        {
            var organizacao = new OrganizacaoService().Adicionar(new OrganizacaoAdicionarModel { Cnpj = Cnpj() }).Data;
            var loja = Guid.NewGuid();
            // The shop already has a partner id before Adicionar runs.
            _idsAgendor[loja] = organizacao.Id.ToString();
            var outroCnpj = Cnpj();

            var resultado = Servico().Adicionar(loja, new OrganizacaoAdicionarModel { Cnpj = outroCnpj }, new PessoaAdicionarModel(), new TarefaAdicionarModel { Text = "Renovação" });

            // A shop already linked returns no organisation.
            Assert.Null(resultado.Data);
            // No organisation is created for the new CNPJ passed in.
            Assert.Empty(new OrganizacaoService().Obter(new OrganizacaoAdicionarModel { Cnpj = outroCnpj }).Data);
            // The task still reaches the organisation the shop was already linked to.
            Assert.Equal("Renovação", Assert.Single(new TarefaService().Obter((int)organizacao.Id)).Text);
            // The stored link is never rewritten.
            _lojas.Verify(x => x.AtualizarAgendorId(It.IsAny<string>(), It.IsAny<Guid>()), Times.Never);
        }

        [Fact]
        public void ObterDropDowns_GivesTheAccountsLists()
        {
            // The user's name is made unique with a Guid, so the check on sectors below can only
            // fail on this test's own entry.
            var usuario = PartnerStore.Add("Agendor", Conta, "users", new DatumUsuarioMode { Id = PartnerStore.NextId(), Name = "Vendedora " + Guid.NewGuid() });
            var origem = PartnerStore.Add("Agendor", Conta, "origins", new DatumOrigemModel { Id = PartnerStore.NextId(), Name = "Site" });

            var listas = Servico().ObterDropDowns();

            Assert.Contains(usuario, listas.Usuarios);
            Assert.Contains(origem, listas.Origens);
            Assert.DoesNotContain(listas.Setores, s => s.Name == usuario.Name);
        }

        private static string Cnpj()
        {
            // Keeps only the digits of a new Guid's hex and pads with '3' up to 14; for example,
            // 20 digits found keeps the first 14, and 9 found gets five 3s added.
            var digitos = string.Concat(Guid.NewGuid().ToString("N").Where(char.IsDigit)).PadRight(14, '3').Substring(0, 14);
            // Punctuates the 14 digits in 2.3.3/4-2 groups.
            return $"{digitos.Substring(0, 2)}.{digitos.Substring(2, 3)}.{digitos.Substring(5, 3)}/{digitos.Substring(8, 4)}-{digitos.Substring(12)}";
        }

        private static string Digitos(string cnpj) => new string(cnpj.Where(char.IsDigit).ToArray());
    }
}
