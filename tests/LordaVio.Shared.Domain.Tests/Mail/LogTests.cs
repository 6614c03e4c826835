/*
 * Exercises several log services over mocked repositories. It covers transaction listing with JSON
 * field extraction, paging and a one-day window, lower-casing of the user on access and prize
 * logs, stamping of new exception logs, and ticket paging, deletion and validation. Each test
 * builds its own mock and service, so nothing is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Logs;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class LogTests
    {
        [Fact]
        public void LogTransacao_Listar_GivesEachTransactionsFieldsOfTheLastDay()
        {
            var repositorio = new Mock<ILogTransacaoRepository>();
            LogTransacaoViewModel filtro = null;
            // The callback captures the filter the service actually passes down, so the test can
            // inspect the dates the service set rather than the ones it was given.
            repositorio.Setup(x => x.Listar(It.IsAny<LogTransacaoViewModel>())).Callback<LogTransacaoViewModel>(f => filtro = f).Returns(new List<LogTransacaoPostgreSql>
            {
                new LogTransacaoPostgreSql { Transacao = "{\"Nome\":\"Ana\",\"Pontos\":120,\"Cupom\":null}", TotalRegistros = 7 },
                new LogTransacaoPostgreSql { Transacao = "{\"Status\":\"aprovado\"}" },
                new LogTransacaoPostgreSql { Transacao = "texto sem json" }
            });

            var resultado = new LogTransacaoService(repositorio.Object).Listar(new LogTransacaoViewModel { StoreId = Guid.NewGuid(), Limit = 500, Offset = 20 });

            var itens = ((IEnumerable<LogTransacaoPostgreSql>)resultado.Items).ToList();
            // Values come back as strings (the number 120 becomes "120"), and the member whose
            // value is null is dropped, leaving two keys.
            Assert.Equal(new Dictionary<string, object> { { "Nome", "Ana" }, { "Pontos", "120" } }, itens[0].ItemsTransacao);
            Assert.Equal(new Dictionary<string, object> { { "Status", "aprovado" } }, itens[1].ItemsTransacao);
            // Text that does not parse as JSON leaves ItemsTransacao null instead of throwing.
            Assert.Null(itens[2].ItemsTransacao);
            // Total reflects TotalRegistros (7, set only on the first row) and Returned is the row
            // count (3). The requested limit of 500 comes back as 100, so the service caps it,
            // while the offset of 20 passes through unchanged.
            Assert.Equal((7L, 3L, 100L, 20L), (resultado.Total, resultado.Returned, resultado.Limit, resultado.Offset));
            // The dates the caller left empty are replaced by a 24-hour window ending at
            // Util.DataHoraBrasilia; the tolerances allow for the clock moving during the test.
            Assert.InRange((filtro.EndDate.Value - filtro.StartDate.Value).TotalHours, 23.99, 24.01);
            Assert.InRange((Util.DataHoraBrasilia - filtro.EndDate.Value).TotalMinutes, 0, 1);
        }

        [Fact]
        public void AccessAndPrizeLogs_KeepAndSearchTheUserInLowerCase()
        {
            var acessos = new Mock<ILogAcessoRepository>();
            var premios = new Mock<ILogPremioRepository>();
            var logAcesso = new LogAcessoService(acessos.Object);
            var logPremio = new LogPremioService(premios.Object);

            logAcesso.Adicionar(new LogAcesso { Usuario = "Ana@Loja.TEST" });
            logAcesso.Listar(new LogAcesso { Usuario = "ANA@loja.test" });
            logPremio.Adicionar(new LogPremio { Usuario = "Bruno@Loja.TEST" });
            logPremio.Listar(new LogPremio { Usuario = "BRUNO@loja.test" });

            // Mixed-case users on both Adicionar and Listar must reach the repository lower-cased,
            // so stored entries and searches match whatever case the caller used.
            acessos.Verify(x => x.Adicionar(It.Is<LogAcesso>(l => l.Usuario == "ana@loja.test")));
            acessos.Verify(x => x.Listar(It.Is<LogAcesso>(l => l.Usuario == "ana@loja.test")));
            premios.Verify(x => x.Adicionar(It.Is<LogPremio>(l => l.Usuario == "bruno@loja.test")));
            premios.Verify(x => x.Listar(It.Is<LogPremio>(l => l.Usuario == "bruno@loja.test")));
        }

        [Fact]
        public void LogException_IsStoredAsANewActiveRecordOfNow()
        {
            var repositorio = new Mock<ILogExceptionRepository>();

            new LogExceptionService(repositorio.Object).Adicionar(new LogException { Mensagem = "Falha no parceiro", Class = "TrayService" });

            // The service must assign a non-empty Id, set Ativo and stamp DataCadastro within a
            // minute of Util.DataHoraBrasilia, while keeping the caller's Mensagem.
            repositorio.Verify(x => x.Adicionar(It.Is<LogException>(l => l.Id != Guid.Empty && l.Ativo && (Util.DataHoraBrasilia - l.DataCadastro).TotalMinutes < 1 && l.Mensagem == "Falha no parceiro")));
        }

        [Fact]
        public void LogTicket_ListsAPageWithTheStoredCountAndDeletesTheStoredTicket()
        {
            var repositorio = new Mock<ILogTicketRepository>();
            var guardado = new LogTicket { Id = "t-2", Message = "segundo" };
            // The setup only answers for skip 10 and limit 5, so the page holds these two tickets
            // only if the view model's Skip and Limit reach the repository in that order.
            repositorio.Setup(x => x.Listar(It.IsAny<LogTicket>(), 10, 5)).Returns(new List<LogTicket> { new LogTicket { Id = "t-1" }, guardado });
            repositorio.Setup(x => x.Count(It.IsAny<LogTicket>())).Returns(12);
            repositorio.Setup(x => x.Obter(It.Is<LogTicket>(t => t.Id == "t-2"))).Returns(guardado);
            var servico = new LogTicketService(repositorio.Object);

            var pagina = servico.Listar(new LogTicketViewModel { Skip = 10, Limit = 5 });
            servico.Delete(new LogTicket { Id = "t-2" });

            // Total is the repository's Count (12), Returned is the two listed tickets, and Limit
            // echoes the requested 5.
            Assert.Equal((12L, 2L, 5L), (pagina.Total, pagina.Returned, pagina.Limit));
            // Delete is expected to look the ticket up through Obter and delete by the returned
            // ticket's _id.
            repositorio.Verify(x => x.Deletar(guardado._id), Times.Once);
        }

        [Theory]
        [InlineData("Adicionar", "Informe a mensagem.")]
        [InlineData("Obter", "Informe o id.")]
        public void LogTicket_NeedsItsMessageAndId(string metodo, string mensagem)
        {
            var repositorio = new Mock<ILogTicketRepository>();
            var servico = new LogTicketService(repositorio.Object);
            // A Message of a single space must fail Adicionar, and a ticket with no Id must fail
            // Obter.
            Action acao = metodo == "Adicionar" ? () => servico.Adicionar(new LogTicket { Message = " " }) : () => servico.Obter(new LogTicket());

            Assert.Equal(mensagem, Assert.Throws<Exception>(acao).Message);
            // Validation must throw before any repository call is made.
            repositorio.VerifyNoOtherCalls();
        }
    }
}
