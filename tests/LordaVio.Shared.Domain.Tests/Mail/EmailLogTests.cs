/*
 * Tests the e-mail log services over mocked repositories. Listar is expected to rebuild a per-shop
 * send dashboard by paging through all of the shop's logs, 500 at a time from offset 0. It should
 * keep a stored dashboard from 47 hours earlier, and in either case return the repository's page
 * for the request unchanged. ListarParaCliente pages 1000 at a time and writes a spreadsheet of
 * the opened mails with each member's data. The remaining tests cover the validation messages of
 * the welcome, monthly-balance and click logs. They also check that an unsent welcome record is
 * updated, that balance logs get new ids, and the lowercasing and paging totals of click logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Xunit;
using IMembroClienteMongoRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo.IMembroClienteRepository;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class EmailLogTests
    {
        private readonly Mock<ILogEnvioEmailRepository> _envios = new Mock<ILogEnvioEmailRepository>();
        private readonly Mock<IMembroClienteMongoRepository> _membros = new Mock<IMembroClienteMongoRepository>();
        private readonly string _lojaId = Guid.NewGuid().ToString();

        /// <summary>
        /// The member service gets the member mock; its two other dependencies are null.
        /// </summary>
        private LogEnvioEmailService Envios() => new LogEnvioEmailService(_envios.Object, new Services.MembroClienteService(_membros.Object, null, null));

        /// <summary>
        /// Reads back the dashboard JSON stored for this shop.
        /// </summary>
        private string Painel => CdnArquivos.Ler($"plugin/fidelizar/dashboard/mail-send/{_lojaId}.json");

        [Fact]
        public void LogEnvioEmail_Listar_CountsTheShopsMailsIntoItsDashboardThenGivesTheAsksPage()
        {
            var pagina = new List<LogEnvioEmail> { new LogEnvioEmail { Email = "ana@cliente.test", Tipo = "enviarsaldodepontos" } };
            // The dashboard scan reads pages at offsets 0, 500 and 1000; the empty third page is
            // where it ends.
            _envios.Setup(x => x.Listar(_lojaId, 0, 500)).Returns(new[]
            {
                Log("enviarfelizaniversariantes", true), Log("fidelizar-nps-saldo-de-pontos", true), Log("enviaremailbemvindo", false)
            });
            _envios.Setup(x => x.Listar(_lojaId, 500, 500)).Returns(new[] { Log("indicaramigo", true), Log("relatorio-semanal", false), Log(null, true) });
            _envios.Setup(x => x.Listar(_lojaId, 1000, 500)).Returns(new LogEnvioEmail[0]);
            // The page actually asked for, filtered by address, is a separate repository call.
            _envios.Setup(x => x.Listar(_lojaId, "ana@cliente.test", 20, 10)).Returns(pagina);

            var resultado = Envios().Listar(_lojaId, "ana@cliente.test", 20, 10);

            var painel = JsonConvert.DeserializeObject<LogEnvioEmailDashboard>(Painel);
            // The very list from the repository is returned, not a copy.
            Assert.Same(pagina, resultado);
            Assert.Equal(_lojaId, painel.StoreId);
            // Six logs in all; TotalSend is the four with Disparo true.
            Assert.Equal((6L, 4L, 2L), (painel.TotalEmail, painel.TotalSend, painel.TotalOpen));
            Assert.Equal((1L, 1L, 1L, 1L, 1L), (painel.TotalBirthday, painel.TotalBalance, painel.TotalWelcome, painel.TotalIndicator, painel.TotalNps));
            Assert.Equal(4L, painel.TotalOthers);
        }

        [Fact]
        public void LogEnvioEmail_Listar_KeepsADashboardYoungerThanTwoDays()
        {
            // The stored dashboard was updated 47 hours ago and has a recognizable TotalEmail of
            // 99.
            CdnArquivos.Publicar($"plugin/fidelizar/dashboard/mail-send/{_lojaId}.json", JsonConvert.SerializeObject(new LogEnvioEmailDashboard { StoreId = _lojaId, UpdateAt = DateTime.Now.AddHours(-47), TotalEmail = 99 }));
            var pagina = new List<LogEnvioEmail> { Log("enviar", true) };
            _envios.Setup(x => x.Listar(_lojaId, 0, 10)).Returns(pagina);

            // With a null address the unfiltered Listar(shop, offset, limit) overload is expected.
            var resultado = Envios().Listar(_lojaId, null, 0, 10);

            Assert.Same(pagina, resultado);
            Assert.Equal(99L, JsonConvert.DeserializeObject<LogEnvioEmailDashboard>(Painel).TotalEmail);
            // A dashboard this recent means no scan takes place.
            _envios.Verify(x => x.Listar(_lojaId, 0, 500), Times.Never);
        }

        [Fact]
        public void LogEnvioEmail_ListarParaCliente_ExportsEachOpenedMailOnceWithItsMember()
        {
            var abertos = new[] { "ana@cliente.test", "bruno@cliente.test" };
            // One of the three logs was not opened, and the spreadsheet must leave it out.
            _envios.Setup(x => x.Listar(_lojaId, 0, 1000)).Returns(new[] { Log("enviar", true, abertos[0], true), Log("enviar", true, "carla@cliente.test", false), Log("enviar", true, abertos[1], true) });
            // Pages of size 500 are stubbed empty, so only the 1000-sized page carries logs.
            _envios.Setup(x => x.Listar(_lojaId, It.IsAny<int>(), 500)).Returns(new LogEnvioEmail[0]);
            _envios.Setup(x => x.Listar(_lojaId, 1000, 1000)).Returns(new LogEnvioEmail[0]);
            // Gives each looked-up address a member whose document depends on the address, so the
            // sheet can show which member came with which mail.
            _membros.Setup(x => x.Obter(It.Is<MembroCliente>(m => m.StoreId == _lojaId))).Returns<MembroCliente>(m => new MembroCliente
            {
                Email = m.Email, Password = "x", Active = true, Document = m.Email.StartsWith("ana") ? "11122233344" : "55566677788", Name = m.Email.Split('@')[0]
            });

            Envios().ListarParaCliente(_lojaId);

            // Each opened address appears exactly once, the unopened one not at all, and both
            // members' documents are present.
            var planilha = Planilha(Settings.File.CaminhoFisicoReport() + "relatorioclicks.xlsx");
            Assert.Single(Regex.Matches(planilha, "ana@cliente.test"));
            Assert.Single(Regex.Matches(planilha, "bruno@cliente.test"));
            Assert.DoesNotContain("carla@cliente.test", planilha);
            Assert.Contains("11122233344", planilha);
            Assert.Contains("55566677788", planilha);
        }

        /// <summary>
        /// Each row breaks one field: an empty shop, whitespace-only HTML, or a missing
        /// responsible.
        /// </summary>
        [Theory]
        [InlineData("", "<p>oi</p>", "dono", "Desculpe nenhuma loja encontrada, contate o suporte.")]
        [InlineData("loja-1", " ", "dono", "Informe o HTML do e-mail")]
        [InlineData("loja-1", "<p>oi</p>", null, "Informe o responsável pelo cadastro")]
        public void WelcomeAndMonthlyBalanceLogs_NeedShopHtmlAndResponsible(string loja, string html, string responsavel, string mensagem)
        {
            var bemVindo = new Mock<ILogBemVindoRepository>();
            var saldo = new Mock<ILogSaldoMensalRepository>();

            var erroBemVindo = Assert.Throws<Exception>(() => new LogBemVindoService(bemVindo.Object).Adicionar(new LogBemVindo { StoreId = loja, Html = html, AccountManager = responsavel }));
            var erroSaldo = Assert.Throws<Exception>(() => new LogSaldoMensalService(saldo.Object).Adicionar(new LogSaldoMensal { StoreId = loja, Html = html, AccountManager = responsavel }));

            // Both services must give the same message for the same missing field and must touch
            // no repository.
            Assert.Equal((mensagem, mensagem), (erroBemVindo.Message, erroSaldo.Message));
            bemVindo.VerifyNoOtherCalls();
            saldo.VerifyNoOtherCalls();
        }

        [Fact]
        public void LogBemVindo_Atualizar_MarksTheUnsentWelcomeAsSent()
        {
            var repositorio = new Mock<ILogBemVindoRepository>();
            var pendente = new LogBemVindo { Id = "bv-1", StoreId = _lojaId, Send = false };
            // The lookup matches only when the service asks for this id and shop with Send false,
            // whatever the incoming Send value is.
            repositorio.Setup(x => x.Obter(It.Is<LogBemVindo>(l => l.Id == "bv-1" && l.StoreId == _lojaId && !l.Send))).Returns(pendente);
            var servico = new LogBemVindoService(repositorio.Object);

            servico.Atualizar(new LogBemVindo { Id = "bv-1", StoreId = _lojaId, Send = true, MessageId = "msg-77", AnswerChange = "worker" });
            // No setup matches "bv-2", so the lookup returns null and the update must be refused.
            var erro = Assert.Throws<Exception>(() => servico.Atualizar(new LogBemVindo { Id = "bv-2", StoreId = _lojaId }));

            // The record that was found, not the incoming one, is saved with the new Send,
            // MessageId and AnswerChange, and with DataChange set.
            repositorio.Verify(x => x.Atualizar(It.Is<LogBemVindo>(l => l == pendente && l.Send && l.MessageId == "msg-77" && l.AnswerChange == "worker" && l.DataChange != null)), Times.Once);
            Assert.Equal("Registro não encontrado.", erro.Message);
        }

        [Fact]
        public void LogSaldoMensal_StoresEachMailUnderANewIdAndRemovesItByItsObjectId()
        {
            var repositorio = new Mock<ILogSaldoMensalRepository>();
            var guardados = new List<LogSaldoMensal>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<LogSaldoMensal>())).Callback<LogSaldoMensal>(guardados.Add);
            var servico = new LogSaldoMensalService(repositorio.Object);

            // Both calls pass the same Id, "antigo".
            servico.Adicionar(new LogSaldoMensal { Id = "antigo", StoreId = _lojaId, Html = "<p>1</p>", AccountManager = "worker" });
            servico.Adicionar(new LogSaldoMensal { Id = "antigo", StoreId = _lojaId, Html = "<p>2</p>", AccountManager = "worker" });
            servico.Remover(guardados[0]);

            // Guid.Parse would throw on "antigo", so both stored ids were replaced, and by two
            // different GUIDs.
            Assert.Equal(2, guardados.Select(x => Guid.Parse(x.Id)).Distinct().Count());
            // Removal deletes by the stored entity's _id.
            repositorio.Verify(x => x.Deletar(guardados[0]._id), Times.Once);
        }

        [Theory]
        [InlineData("", "clique", "dono", "Desculpe nenhuma loja encontrada, contate o suporte.")]
        [InlineData("loja", " ", "dono", "Informe o tipo")]
        [InlineData("loja", "clique", "", "Informe o responsável pelo cadastro")]
        public async Task LogClickEmail_NeedsShopTypeAndResponsible(string loja, string tipo, string responsavel, string mensagem)
        {
            var repositorio = new Mock<ILogClickEmailRepository>();
            // An empty shop is represented by Guid.Empty.
            var clique = new LogClickEmailPostgreSql { MembroPaiId = loja == "" ? Guid.Empty : Guid.NewGuid(), Tipo = tipo, ResponsavelCadastro = responsavel };

            var erro = await Assert.ThrowsAsync<Exception>(() => new LogClickEmailService(repositorio.Object).AdicionarAsync(clique));

            Assert.Equal(mensagem, erro.Message);
            repositorio.VerifyNoOtherCalls();
        }

        [Fact]
        public async Task LogClickEmail_StoresTheTypeInLowerCaseAndSearchesByTheDocumentsDigits()
        {
            var repositorio = new Mock<ILogClickEmailRepository>();
            // The mock answers only a digits-only document, so the service must strip the
            // punctuation before searching.
            repositorio.Setup(x => x.ListarPor(It.Is<LogClickEmailPostgreSql>(l => l.Documento == "11122233344"))).Returns(new[]
            {
                new LogClickEmailPostgreSql { Tipo = "open", TotalRegistros = 9 }, new LogClickEmailPostgreSql { Tipo = "website" }
            });
            var servico = new LogClickEmailService(repositorio.Object);

            await servico.AdicionarAsync(new LogClickEmailPostgreSql { MembroPaiId = Guid.NewGuid(), Tipo = "Website-Redirect", ResponsavelCadastro = "link" });
            var pagina = servico.ListarPor(new LogClickEmailPostgreSql { Documento = "111.222.333-44", Limit = 2, Offset = 4 });

            // The type is stored in lower case.
            repositorio.Verify(x => x.AdicionarAsync(It.Is<LogClickEmailPostgreSql>(l => l.Tipo == "website-redirect")), Times.Once);
            // Total comes from the first row's TotalRegistros (9), Returned is the two rows, and
            // Limit and Offset are echoed back from the request.
            Assert.Equal((9L, 2L, 2L, 4L), (pagina.Total, pagina.Returned, pagina.Limit, pagina.Offset));
        }

        /// <summary>
        /// By default a log is for this shop, has a placeholder address and was not opened.
        /// </summary>
        private LogEnvioEmail Log(string tipo, bool disparo, string email = "x@cliente.test", bool aberto = false)
            => new LogEnvioEmail { MembroPaiId = _lojaId, Tipo = tipo, Disparo = disparo, Email = email, Aberto = aberto };

        /// <summary>
        /// An xlsx file is a zip archive; the first worksheet's XML is read as plain text for the
        /// searches.
        /// </summary>
        private static string Planilha(string arquivo)
        {
            using (var zip = ZipFile.OpenRead(arquivo))
            using (var leitor = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
                return leitor.ReadToEnd();
        }
    }
}
