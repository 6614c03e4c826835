/*
 * Checks that paid subscriptions end up in Nibo as companies, receivables and settled fee
 * payables, for both the Vindi and the Iugu billing services. The Vindi tests build
 * NiboVindiService through NiboVindi, whose Moq repositories read and write Tabela instances and
 * whose Redis database BancoDoUpload holds the gateway report rows. Each Vindi test uploads a row,
 * runs the service and deletes its rows in a finally block. The Iugu test wires NiboIuguService
 * over the Sqlite repository interfaces and registers companies before entries. Every test first
 * points Nibo at a fresh token and later reads Nibo's records back by that token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;
using LordaVio.Shared.Data.Partners.Outros.Nibo.Services;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.NiboIntegrador;
using LordaVio.Shared.Domain.Application.Redis;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Repositories.Cache;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Domain.Tests.Infrastructure;
using LordaVio.Shared.Domain.Tests.Support;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using Moq;
using Newtonsoft.Json;
using StackExchange.Redis;
using Xunit;
using ClienteIugu = LordaVio.Shared.Data.Partners.Outros.Iugu.Services.ClienteService;
using FaturaIugu = LordaVio.Shared.Data.Partners.Outros.Iugu.Services.FaturaService;
using INiboIuguSqlite = LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite.INiboIuguRepository;
using ILancamentoNiboSqlite = LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite.ILancamentoNiboRepository;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    /// <summary>
    /// The company's Nibo account is read from "nibo_api_token": each test here opens an account of its own, one test
    /// at a time (the tests of one class don't run in parallel).
    /// </summary>
    public class NiboTests
    {
        /// <summary>
        /// Redis database index shared by Upload, NoUpload and Limpar; NoUpload reports false only
        /// if the service removed the row from this same index.
        /// </summary>
        private const int BancoDoUpload = 8;
        /// <summary>
        /// CNPJs are kept as 14 bare digits; Verde is registered in Nibo before each run, so only
        /// Azul should be created by the service.
        /// </summary>
        private const string CnpjAzul = "12345678000190";
        private const string CnpjVerde = "98765432000110";

        /// <summary>
        /// The Guid in "N" form (32 hex digits, no hyphens) makes each token unique, and the
        /// returned value is what the asserts pass to PartnerStore to read this account's records.
        /// </summary>
        private static string NovaContaNibo()
        {
            var token = "nibo-" + Guid.NewGuid().ToString("N");
            Environment.SetEnvironmentVariable("nibo_api_token", token);
            return token;
        }

        /// <summary>A company the financial team already keeps in Nibo.</summary>
        private static ItemClienteModels EmpresaNoNibo(string nome, string cnpj)
            => new ClienteService().Adicionar(new ClienteAddModels { Name = nome, Document = new DocumentClienteAddModels { Number = cnpj } });

        /// <summary>
        /// Reads what was stored for partner "Nibo" under the token and kind ("receivables" or
        /// "payables"); each item carries the entry (Lancamento), its settlement (Baixa) and the
        /// ScheduleId Nibo assigned.
        /// </summary>
        private static List<AgendamentoModels<T>> Lancamentos<T>(string token, string tipo) => PartnerStore.List<AgendamentoModels<T>>("Nibo", token, tipo);

        /// <summary>
        /// Holds everything one Vindi test shares: the Vindi account, two tables behind the company
        /// and entry repositories, the Redis connection and the keys uploaded, so later asserts can
        /// inspect what the service wrote.
        /// </summary>
        private sealed class NiboVindi
        {
            public readonly ContaVindi Vindi = new ContaVindi();
            public readonly Tabela<NiboIuguPostgreSql> Empresas = new Tabela<NiboIuguPostgreSql>(x => x.Chave);
            public readonly Tabela<LancamentoNiboPostgreSql> Lancamentos = new Tabela<LancamentoNiboPostgreSql>(x => x.Chave);
            public readonly IConnectionMultiplexer Redis = RedisLocal.Conexao;
            /// <summary>
            /// Every uploaded authorization, so Limpar deletes exactly these keys from the shared
            /// Redis and no report row leaks into later tests.
            /// </summary>
            public readonly List<string> Chaves = new List<string>();

            /// <summary>
            /// Each call builds a new service, but the repository mocks read and write this
            /// instance's tables. The company Listar ignores its filter and returns all rows, and
            /// ObterPor matches on IdIugu only.
            /// </summary>
            public NiboVindiService Servico()
            {
                var empresas = new Mock<INiboIuguRepository>();
                empresas.Setup(x => x.Listar(It.IsAny<NiboIuguPostgreSql>())).Returns(() => Empresas.Todas());
                empresas.Setup(x => x.Adicionar(It.IsAny<NiboIuguPostgreSql>())).Callback<NiboIuguPostgreSql>(x => Empresas.Gravar(x));
                empresas.Setup(x => x.ObterPor(It.IsAny<NiboIuguPostgreSql>())).Returns<NiboIuguPostgreSql>(f => Empresas.Ler(x => x.IdIugu == f.IdIugu));
                var lancamentos = new Mock<ILancamentoNiboRepository>();
                lancamentos.Setup(x => x.Listar(It.IsAny<LancamentoNiboPostgreSql>())).Returns(() => Lancamentos.Todas());
                // Adicionar returns the very object Tabela.Gravar received, so the service keeps
                // the instance it passed in.
                lancamentos.Setup(x => x.Adicionar(It.IsAny<LancamentoNiboPostgreSql>())).Returns<LancamentoNiboPostgreSql>(Lancamentos.Gravar);
                var lojas = new Mock<ILojaRepository>();
                // Any shop id gets the same partner and lower-case company name; the first test
                // expects the Nibo company name title-cased from this value.
                lojas.Setup(x => x.ObterParceiroEDominio(It.IsAny<Guid>())).Returns<Guid>(id => new LojaPostgreSql { Id = id, Parceiro = "tray", RazaoSocial = "comércio de roupas ltda" });
                var integracoes = new Mock<ILojaIntegragoesExternasRepository>();
                // The fixed description is what the first test expects, title-cased and prefixed
                // with "*", as the receivable's Reference.
                integracoes.Setup(x => x.Obter(It.IsAny<LojaIntegragoesExternas>())).Returns(new LojaIntegragoesExternas { AgendorDescricao = "cliente desde 2020" });

                // Arguments are positional. The RabbitMQ and Redis repositories are Mock.Of mocks
                // whose members return defaults, while RedisService gets the real connection, so
                // the service reads the uploaded rows.
                return new NiboVindiService(Vindi.Assinaturas, Vindi.Clientes, new PreparaEmailService(),
                    new RabbitMqService(Mock.Of<IReceiveRepository>(), Mock.Of<ISendRepository>()), lojas.Object, new ClienteService(),
                    empresas.Object, Vindi.Transacoes, lancamentos.Object, new RecebimentoService(),
                    new RedisService(Mock.Of<IRedisRepository>(), Redis), new PagamentoService(), integracoes.Object);
            }

            /// <summary>The gateway's payment report, uploaded to Redis one row per paid transaction (keyed by its authorization).</summary>
            public void Upload(string autorizacao, string cliente, string valorPago, string taxa)
            {
                // The key is recorded before the write so Limpar covers it.
                Chaves.Add(autorizacao);
                // Amounts use a comma decimal ("130,00", "3,90") and the asserts expect 130m and
                // 3.90m. DataDaTransacao comes back as the receivable's DueDate and settlement
                // date, DataConfirmacao as its ScheduleDate.
                Redis.GetDatabase(BancoDoUpload).StringSet(autorizacao, JsonConvert.SerializeObject(new CsvViewModel
                {
                    Id = autorizacao, Cliente = cliente, ValorPago = valorPago, Taxa = taxa, DataDaTransacao = "09/12/2026", DataConfirmacao = "10/12/2026"
                }));
            }

            /// <summary>
            /// Tests read this before cleanup to see whether the service removed the row.
            /// </summary>
            public bool NoUpload(string autorizacao) => Redis.GetDatabase(BancoDoUpload).KeyExists(autorizacao);

            /// <summary>
            /// Runs in finally, so the rows go even when the service throws.
            /// </summary>
            public void Limpar() => Chaves.ForEach(x => Redis.GetDatabase(BancoDoUpload).KeyDelete(x));

            /// <summary>Two shops subscribe; only Azul pays its bill: returns the payment's authorization.</summary>
            public string AzulPagaEVerdeNao(Guid azul, Guid verde)
            {
                // A single plan at 130 so the paid bill matches the "130,00" uploaded for it.
                Vindi.Plano("fidelidade", 130m);
                // Only Azul's customer id is kept, since only its bill is paid.
                var cliente = Vindi.Cliente(azul, "Loja Azul", CnpjAzul);
                Vindi.Cliente(verde, "Loja Verde", CnpjVerde);
                Vindi.Assinar(azul, "fidelidade");
                Vindi.Assinar(verde, "fidelidade");
                // Single expects that subscribing made exactly one bill; the paid transaction's
                // GatewayAuthorization becomes the Redis key that ties the upload to this payment.
                return FaturaVindiService.MarcarComoPago(Vindi.ApiKey, Vindi.FaturasDo(cliente).Single().Id).GatewayAuthorization;
            }
        }

        [Fact]
        public async Task Vindi_a_loja_que_pagou_vira_empresa_e_recebimento_no_Nibo_uma_vez_so()
        {
            var token = NovaContaNibo();
            var nibo = new NiboVindi();
            var azul = Guid.NewGuid();
            var verde = Guid.NewGuid();
            // Verde already exists in Nibo, so the service must link Verde's Vindi customer to
            // this company rather than add another.
            var empresaVerde = EmpresaNoNibo("LOJA VERDE LTDA", CnpjVerde);
            var autorizacao = nibo.AzulPagaEVerdeNao(azul, verde);
            // A fee of "0,00" is expected to produce no payable.
            nibo.Upload(autorizacao, "Loja Azul", "130,00", "0,00");
            var servico = nibo.Servico();
            bool restouNoUpload;
            try
            {
                // Runs twice on purpose: the Single checks below fail if the second run adds a
                // company, receivable or local entry again.
                await servico.Executar();
                await servico.Executar();
                // Read before finally deletes the key.
                restouNoUpload = nibo.NoUpload(autorizacao);
            }
            finally
            {
                nibo.Limpar();
            }

            // Only two companies may exist, so the one that isn't Verde must be Azul; a duplicate
            // makes Single throw.
            var empresaAzul = new ClienteService().Listar().Items.Single(x => x.Id != empresaVerde.Id);
            // The name comes from the shop's company name, title-cased, not from the Vindi
            // customer name.
            Assert.Equal(("Comércio De Roupas Ltda", CnpjAzul, "Cnpj"), (empresaAzul.Name, empresaAzul.Document.Number, empresaAzul.Document.Type));
            // Maps each Vindi customer Code (the shop Guid as text) to its Vindi id, because the
            // company table stores that id in IdIugu.
            var clientes = nibo.Vindi.Clientes.Listar(new FiltroClienteViewModel()).Customers.ToDictionary(x => x.Code, x => x.Id.ToString());
            // Ordering by Cnpj puts Azul ("1234…") before Verde ("9876…"), matching the expected
            // pairs.
            Assert.Equal(new[] { (clientes[azul.ToString()], empresaAzul.Id), (clientes[verde.ToString()], empresaVerde.Id) },
                nibo.Empresas.Todas().OrderBy(x => x.Cnpj).Select(x => (x.IdIugu, x.IdNibo)));
            var recebimento = Lancamentos<RecebimentoAddModels>(token, "receivables").Single();
            Assert.Equal((empresaAzul.Id, 130m, "Tray* Programa De Fidelidade", "*Cliente Desde 2020", new DateTime(2026, 12, 10), new DateTime(2026, 12, 9)),
                (recebimento.Lancamento.StakeholderId, recebimento.Lancamento.Value, recebimento.Lancamento.Description, recebimento.Lancamento.Reference, recebimento.Lancamento.ScheduleDate, recebimento.Lancamento.DueDate));
            // The settlement is the full value with PayingType "close", dated the transaction date
            // in ISO form.
            Assert.Equal((130m, "close", "2026-12-09"), (recebimento.Baixa.Value, recebimento.Baixa.PayingType, recebimento.Baixa.Date));
            // Zero fee, no payable.
            Assert.Empty(Lancamentos<PagamentoAddModels>(token, "payables"));
            // One local entry: the authorization as IdIugu, Nibo's schedule id as IdNibo, and
            // Baixa 1.
            Assert.Equal((autorizacao, recebimento.ScheduleId, 1), nibo.Lancamentos.Todas().Select(x => (x.IdIugu, x.IdNibo, x.Baixa)).Single());
            // The service removed the processed report row.
            Assert.False(restouNoUpload);
        }

        [Fact]
        public async Task Vindi_a_taxa_do_gateway_vira_pagamento_baixado_ligado_ao_recebimento()
        {
            var token = NovaContaNibo();
            var nibo = new NiboVindi();
            // Pre-registered so the Azul flow runs with another company present, as in the first
            // test.
            EmpresaNoNibo("LOJA VERDE LTDA", CnpjVerde);
            var autorizacao = nibo.AzulPagaEVerdeNao(Guid.NewGuid(), Guid.NewGuid());
            // A non-zero fee of "3,90" is what makes the service add a payable.
            nibo.Upload(autorizacao, "Loja Azul", "130,00", "3,90");
            bool restouNoUpload;
            try
            {
                // The report mail that follows takes its template from "url_cdn", which no server answers here.
                await Record.ExceptionAsync(() => nibo.Servico().Executar());
                // Checked whatever the run threw, since the exception above is captured, not
                // rethrown.
                restouNoUpload = nibo.NoUpload(autorizacao);
            }
            finally
            {
                nibo.Limpar();
            }

            // The fee is the only payable.
            var taxa = Lancamentos<PagamentoAddModels>(token, "payables").Single();
            // The description joins the upper-cased plan name with the client name as uploaded;
            // value and settlement both equal the fee.
            Assert.Equal((3.90m, "PAGAMENTO DE TAXA REFERENTE A: PROGRAMA DE FIDELIDADE - Loja Azul", 3.90m), (taxa.Lancamento.Value, taxa.Lancamento.Description, taxa.Baixa.Value));
            // The receivable's local row is the one with no IdTaxa.
            var recebimento = nibo.Lancamentos.Ler(x => x.IdTaxa == null);
            // The fee's local row points at the receivable row through IdTaxa (its Id as text) and
            // at the Nibo payable through IdNibo.
            Assert.Equal((autorizacao, taxa.ScheduleId, recebimento.Id.ToString()), nibo.Lancamentos.Todas().Where(x => x.IdTaxa != null).Select(x => (x.IdIugu, x.IdNibo, x.IdTaxa)).Single());
            Assert.False(restouNoUpload);
        }

        [Fact]
        public void Iugu_a_fatura_paga_vira_recebimento_e_taxa_no_Nibo_e_o_relatorio_vai_ao_financeiro()
        {
            var token = NovaContaNibo();
            var iugu = new ContaIugu();
            // The price is in cents: 19990 becomes the 199.90 asserted below.
            iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            var lojaAzul = Guid.NewGuid();
            var azul = iugu.Assinar("Loja Azul", CnpjAzul, "fidelidade", lojaAzul);
            iugu.Assinar("Loja Verde", CnpjVerde, "fidelidade", Guid.NewGuid());
            // Pays Azul's only invoice with a 2.50 fee; Verde's stays unpaid.
            FaturaIugu.MarcarComoPago(iugu.ApiKey, azul.RecentInvoices.Single().Id, 2.50m);
            var empresaVerde = EmpresaNoNibo("LOJA VERDE LTDA", CnpjVerde);
            // Add and Update both replace by Chave, and GetBy matches IdIugu, so re-running the
            // service updates rather than duplicates a company row.
            var empresas = new Tabela<NiboIuguSqlite>(x => x.Chave);
            var repositorioEmpresas = new Mock<INiboIuguSqlite>();
            repositorioEmpresas.Setup(x => x.Get()).Returns(() => empresas.Todas());
            repositorioEmpresas.Setup(x => x.Add(It.IsAny<NiboIuguSqlite>())).Callback<NiboIuguSqlite>(x => empresas.Gravar(x));
            repositorioEmpresas.Setup(x => x.Update(It.IsAny<NiboIuguSqlite>())).Callback<NiboIuguSqlite>(x => empresas.Gravar(x));
            repositorioEmpresas.Setup(x => x.GetBy(It.IsAny<string>())).Returns<string>(id => empresas.Ler(x => x.IdIugu == id));
            var lancamentos = new Tabela<LancamentoNiboSqlite>(x => x.Chave);
            var repositorioLancamentos = new Mock<ILancamentoNiboSqlite>();
            repositorioLancamentos.Setup(x => x.Get()).Returns(() => lancamentos.Todas());
            // Add returns the same instance it stored.
            repositorioLancamentos.Setup(x => x.Add(It.IsAny<LancamentoNiboSqlite>())).Returns<LancamentoNiboSqlite>(lancamentos.Gravar);
            var grupos = new Mock<Interfaces.Repositories.Sql.IMembroGrupoRepository>();
            // Only Azul's CNPJ has partners; any other CNPJ gets Moq's default.
            grupos.Setup(x => x.ParceirosPorLoja(CnpjAzul)).Returns(new[] { "tray", "bling" });
            var servico = new NiboIuguService(new ClienteService(), new ClienteIugu(iugu.ApiKey), new FaturaIugu(iugu.ApiKey), new PagamentoService(),
                repositorioLancamentos.Object, grupos.Object, new RecebimentoService(), repositorioEmpresas.Object, new DiscoCacheService(Mock.Of<IDiscoCache>()));

            // Companies are registered before entries, so the table already holds Azul's IdNibo
            // when the entry step runs.
            servico.CadastrarEmpresasNoNibo();
            servico.CadastrarRecebimentoETaxa();
            // The second call must add nothing, as the Single checks below require.
            servico.CadastrarRecebimentoETaxa();

            var empresaAzul = new ClienteService().Listar().Items.Single(x => x.Id != empresaVerde.Id);
            // Here the name is the Iugu customer name in upper case.
            Assert.Equal(("LOJA AZUL", CnpjAzul, "Cnpj"), (empresaAzul.Name, empresaAzul.Document.Number, empresaAzul.Document.Type));
            Assert.Equal(new[] { empresaAzul.Id, empresaVerde.Id }, empresas.Todas().OrderBy(x => x.Cnpj).Select(x => x.IdNibo));
            var recebimento = Lancamentos<RecebimentoAddModels>(token, "receivables").Single();
            // The description lists the partners from grupos, upper-cased and comma-separated.
            Assert.Equal((empresaAzul.Id, 199.90m, "PROGRAMA DE FIDELIDADE - TRAY, BLING", 199.90m),
                (recebimento.Lancamento.StakeholderId, recebimento.Lancamento.Value, recebimento.Lancamento.Description, recebimento.Baixa.Value));
            var taxa = Lancamentos<PagamentoAddModels>(token, "payables").Single();
            Assert.Equal((2.50m, "PAGAMENTO DE TAXA REFERENTE A: PROGRAMA DE FIDELIDADE - Loja Azul", 2.50m), (taxa.Lancamento.Value, taxa.Lancamento.Description, taxa.Baixa.Value));
            var recebido = lancamentos.Ler(x => x.IdTaxa == null);
            // The fee row's IdTaxa equals the receivable row's Id, linking the two Nibo schedules.
            Assert.Equal((recebimento.ScheduleId, taxa.ScheduleId), (recebido.IdNibo, lancamentos.Ler(x => x.IdTaxa == recebido.Id).IdNibo));
            // Each of the two finance recipients must get exactly one report for Azul.
            foreach (var financeiro in new[] { "analista@integrador.example", "financeiro@integrador.example" })
            {
                // The mail is picked by the shop Guid in "N" form inside its decoded body.
                var relatorio = TestEnvironment.MailsTo(financeiro).Select(Corpo).Single(x => x.Contains($"{lojaAzul:N}@loja.test"));
                // Totals use a dot decimal separator: 199.90 and the 2.50 fee.
                Assert.Contains("<strong>TOTAL LANÇAMENTO:</strong> R$ 199.90", relatorio);
                Assert.Contains("<strong>TOTAL TARIFA:</strong> R$ 2.50", relatorio);
            }
        }

        /// <summary>The text of a mail written to the pickup folder (its body is in base64).</summary>
        private static string Corpo(string eml)
        {
            // Headers end at the first blank line (CRLF CRLF); the rest, trimmed, is base64
            // decoded as UTF-8. With no blank line IndexOf gives -1 and Substring throws.
            return Encoding.UTF8.GetString(Convert.FromBase64String(eml.Substring(eml.IndexOf("\r\n\r\n", StringComparison.Ordinal)).Trim()));
        }
    }
}
