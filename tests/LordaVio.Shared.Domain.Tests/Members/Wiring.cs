/*
 * Builds the real domain services that tests share, giving each one a Moq mock for any repository
 * the test does not pass in. It also provides a rules table kept in a caller's list and a RabbitMQ
 * repository that works directly on a channel. LojaOld builds its app list through Aplicativos
 * from the same repositories, so the shop service and the app services read the same shop data.
 * Regras builds every payment-partner service on one freshly named account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Assinatura;
using LordaVio.Shared.Domain.Application.Autenticar;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Iugu = LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>The real services the shop and LGPD tests share, wired as the caller's container wires them.</summary>
    internal static class Wiring
    {
        /// <summary>
        /// True only when id parses as a Guid; the parsed value is discarded, and null or empty
        /// input gives false.
        /// </summary>
        public static bool EGuid(string id) => Guid.TryParse(id, out _);

        /// <summary>The logins of the apps (keyed by Aplicativo): Fidelidade (1) and GiraLead (2).</summary>
        public static ILojaAplicativoService[] Aplicativos(PostgreSql.ILojaRepository lojas, Sql.ILojaRepository lojasSql = null)
            => new ILojaAplicativoService[]
            {
                new Services.FidelidadeService(lojasSql ?? Mock.Of<Sql.ILojaRepository>(), new UsuarioInternoService(Mock.Of<PostgreSql.IUsuarioInternoRepository>()),
                    Mock.Of<PostgreSql.ILojaDetalheRepository>(), lojas, Mock.Of<Sql.IConfiguracaoRepository>()),
                new GiraLeadService(lojas)
            };

        /// <summary>
        /// Only the SQL shop repository is required; the PostgreSQL shop and segment repositories
        /// fall back to empty mocks.
        /// </summary>
        public static LojaOldService LojaOld(Sql.ILojaRepository lojasSql, PostgreSql.ILojaRepository lojas = null, Sql.IMembroSegmentoRepository segmentos = null)
        {
            // The default is fixed here, before its two uses, so LojaOldService and the app
            // services get the same repository object; two separate Mock.Of calls would give two
            // unrelated mocks.
            lojas = lojas ?? Mock.Of<PostgreSql.ILojaRepository>();
            // lojasSql also goes into Aplicativos, so FidelidadeService reads the same SQL shop
            // table as LojaOldService.
            return new LojaOldService(lojasSql, new MembroSegmentoService(segmentos ?? Mock.Of<Sql.IMembroSegmentoRepository>()), lojas,
                Aplicativos(lojas, lojasSql), Mock.Of<Interfaces.Repositories.Sqlite.IStoreSqliteRepository>());
        }

        /// <summary>The shop's rules service, reading the plan from the shop's financial data (a new Iugu account each time).</summary>
        public static RegrasService Regras(PostgreSql.IRegrasRepository regras, PostgreSql.ILojaDadosFinanceiroRepository financeiro)
        {
            // Each call makes a new account name: the prefix followed by a Guid in "N" format,
            // which is 32 hex digits with no hyphens.
            var iugu = "iugu-" + Guid.NewGuid().ToString("N");
            // This one subscription service is handed on to AssinaturaParceiroService,
            // HistoricoPagamentoService and LojaDadosFinanceiroService, so all of them work on the
            // same account.
            var assinatura = new Iugu.AssinaturaService(iugu);
            // Every partner service below is built on the same account name as the subscription
            // service.
            var parceiros = new IAssinaturaParceiroService[]
            {
                new AssinaturaParceiroService(assinatura, financeiro), new ClienteAssinaturaServie(new Iugu.ClienteService(iugu)),
                new Application.Assinatura.MeioDePagamentoService(new Iugu.MeioDePagamentoService(iugu)),
                new Application.Assinatura.PlanoService(new Iugu.PlanoService(iugu))
            };
            // The financial repository goes both to the financial-data service and to the payment
            // history, while coupons and payment rows come from empty mocks.
            var dadosFinanceiros = new LojaDadosFinanceiroService(financeiro, new CupomInternoService(Mock.Of<PostgreSql.ICupomInternoRepository>()),
                new HistoricoPagamentoService(Mock.Of<PostgreSql.IHistoricoPagamentoRepository>(), financeiro, assinatura), parceiros, assinatura);
            return new RegrasService(regras, dadosFinanceiros);
        }

        /// <summary>The caller's rules table: one row per shop and app, each read a fresh copy (as from a database).</summary>
        public static Mock<PostgreSql.IRegrasRepository> TabelaDeRegras(List<RegrasPostgreSql> linhas)
        {
            // Round-tripping through JSON gives a detached copy, so a caller changing a row it
            // read leaves the list untouched until it calls Adicionar; null passes straight
            // through.
            RegrasPostgreSql Copia(RegrasPostgreSql r) => r == null ? null : JsonConvert.DeserializeObject<RegrasPostgreSql>(JsonConvert.SerializeObject(r));
            var repo = new Mock<PostgreSql.IRegrasRepository>();
            // Obter returns the first row whose MembroPaiId and App match the query, or null when
            // none does.
            repo.Setup(r => r.Obter(It.IsAny<RegrasPostgreSql>()))
                .Returns((RegrasPostgreSql q) => Copia(linhas.FirstOrDefault(l => l.MembroPaiId == q.MembroPaiId && l.App == q.App)));
            // Adicionar acts as an upsert keyed on shop and app.
            repo.Setup(r => r.Adicionar(It.IsAny<RegrasPostgreSql>())).Callback((RegrasPostgreSql n) =>
            {
                // Any old row with the same key is removed before the new copy is added, so a list
                // that starts with one row per key keeps it that way.
                linhas.RemoveAll(l => l.MembroPaiId == n.MembroPaiId && l.App == n.App);
                linhas.Add(Copia(n));
            });
            return repo;
        }

        /// <summary>
        /// The rules object is stored as JSON text in Configuracao, and ResponsavelCadastro is
        /// fixed.
        /// </summary>
        public static RegrasPostgreSql Regra(Guid loja, SettingsEnum.App app, RegrasFidelidadePostgreSql regras)
            => new RegrasPostgreSql { MembroPaiId = loja, App = app, ResponsavelCadastro = "cadastro", Configuracao = JsonConvert.SerializeObject(regras) };
    }

    /// <summary>The caller's RabbitMQ repositories: a plain queue on the real channel.</summary>
    internal sealed class FilaRabbitMq : ISendRepository, IReceiveRepository
    {
        public void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null)
        {
            // The queue is declared on every send, with durable, exclusive and autoDelete all
            // false and the message's own arguments; declaring again with the same settings leaves
            // an existing queue as it is.
            channel.QueueDeclare(send.Queue, false, false, false, send.Arguments);
            // Publishing to the default exchange "" delivers to the queue named by the routing
            // key. MessageArray is sent when set; otherwise Message is encoded as UTF-8.
            channel.BasicPublish("", send.RoutingKey, basicProperties, send.MessageArray ?? Encoding.UTF8.GetBytes(send.Message));
        }

        public long GetMessageCount(IModel channel, string queue) => channel.MessageCount(queue);

        public string Receive(IModel channel, SendRabbitMq send)
        {
            // With autoAck true, the message leaves the queue as soon as it is read.
            var mensagem = channel.BasicGet(send.Queue, true);
            // An empty queue gives a null result and therefore null; otherwise the body is decoded
            // as UTF-8.
            return mensagem == null ? null : Encoding.UTF8.GetString(mensagem.Body.ToArray());
        }
    }
}
