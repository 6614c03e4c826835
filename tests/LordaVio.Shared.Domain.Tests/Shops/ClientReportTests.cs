using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using Moq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class ClientReportTests
    {
        private readonly Container _container = new Container();
        private readonly List<RelatorioCliente> _tabela = new List<RelatorioCliente>();
        /// <summary>
        /// Each filter Listar received, in call order.
        /// </summary>
        private readonly List<IDictionary<string, string>> _filtros = new List<IDictionary<string, string>>();
        private readonly Guid _lojaId = Guid.NewGuid();

        /// <summary>The report table behind the fake: filtered by shop, name, document and age range, "Pagina" rows skipped.</summary>
        public ClientReportTests()
        {
            var repo = _container.Repo<IRelatorioClienteRepository>();
            repo.Setup(x => x.Adicionar(It.IsAny<IEnumerable<RelatorioCliente>>())).Callback<IEnumerable<RelatorioCliente>>(_tabela.AddRange);
            repo.Setup(x => x.Adicionar(It.IsAny<RelatorioCliente>())).Callback<RelatorioCliente>(_tabela.Add);
            repo.Setup(x => x.Remover(It.IsAny<RelatorioCliente>())).Callback<RelatorioCliente>(r => _tabela.RemoveAll(x => x.Id == r.Id));
            repo.Setup(x => x.Listar(It.IsAny<IDictionary<string, string>>())).Returns<IDictionary<string, string>>(f =>
            {
                _filtros.Add(f);
                // The fake reads every key without checking, so a call only succeeds if the
                // service sends all of them. "Pagina" is used as a count of rows to skip.
                return _tabela.Where(x => x.StoreId.ToString() == f["MembroPaiId"] && x.Name.Contains(f["Nome"]) && x.Document.StartsWith(f["Cpf"])
                        && x.Age >= int.Parse(f["FaixaInicio"]) && x.Age <= int.Parse(f["FaixaFim"]))
                    .Skip(int.Parse(f["Pagina"])).Take(int.Parse(f["TotalPorPagina"])).ToList();
            });
        }

        private IRelatorioClienteService Servico => _container.Get<IRelatorioClienteService>();

        /// <summary>
        /// Row i is named "ana i" and aged 18+i. Its document ends in i%10, so every row starts
        /// with "123456789".
        /// </summary>
        private RelatorioCliente Cliente(int i) => new RelatorioCliente { StoreId = _lojaId, Name = "ana " + i, Document = "1234567890" + i % 10, Age = 18 + i };

        [Fact]
        public void The_client_report_keeps_the_rows_and_lists_a_filtered_page_of_them()
        {
            Servico.Adicionar(Enumerable.Range(0, 12).Select(Cliente).ToList());
            Servico.Adicionar(new RelatorioCliente { StoreId = _lojaId, Name = "bruno", Document = "99988877766", Age = 20 });
            // Removes "ana 1", matched by Id.
            Servico.Remover(_tabela[1]);

            // Traced through the filter: the dots are stripped from the cpf to give "123456789",
            // and "5-30" splits into 5 and 30. Page 1 of 4 becomes a skip of 4. That leaves ana 0,
            // 2–11, so skipping ana 0, 2, 3 and 4 yields ana 5 to 8.
            var pagina = Servico.Listar(_lojaId, nome: "ana", cpf: "123.456.789", faixa: "5-30", pagina: "1", totalPorPagina: "4");

            Assert.Equal(new[] { "ana 5", "ana 6", "ana 7", "ana 8" }, pagina.Select(x => x.Name));
            Assert.Equal(("123456789", "5", "30", "4"), (_filtros[0]["Cpf"], _filtros[0]["FaixaInicio"], _filtros[0]["FaixaFim"], _filtros[0]["Pagina"]));
            // An empty name matches all 11 "ana" rows plus "bruno", which makes 12. The call omits
            // the cpf and age range, yet the fake reads those keys, so the service must fill them
            // itself.
            Assert.Equal(12, Servico.Listar(_lojaId, nome: "", totalPorPagina: "50", pagina: "0").Count());
        }

        [Fact]
        public void A_page_past_the_last_row_gives_the_first_page()
        {
            // Three rows at 2 per page. Page 5 becomes a skip of 10 and matches nothing, so the
            // service asks again with skip 0, as the two recorded filters show.
            Servico.Adicionar(Enumerable.Range(0, 3).Select(Cliente).ToList());

            var pagina = Servico.Listar(_lojaId, nome: "ana", pagina: "5", totalPorPagina: "2");

            Assert.Equal(new[] { "ana 0", "ana 1" }, pagina.Select(x => x.Name));
            Assert.Equal(new[] { "10", "0" }, _filtros.Select(x => x["Pagina"]));
        }
    }
}
