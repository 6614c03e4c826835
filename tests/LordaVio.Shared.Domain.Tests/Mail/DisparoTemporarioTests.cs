/*
 * Tests the temporary mail-dispatch services over mocked repositories. Servicos builds one service
 * per e-mail type, all sharing one report service that also writes a per-shop total through
 * TotalDisparoEmailService. The tests expect adding a dispatch to strip the document's punctuation
 * before queueing. Removing it should write it to the report, add a total of one, and take it off
 * that type's queue. A failing report must not stop the removal, and a failing total must not stop
 * the report. The invite tests route invitation mails through the welcome dispatcher and check the
 * queued mail, the refusal of an address already invited, and the refusal of a shop without an
 * e-mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros.Discourse.Models;
using LordaVio.Shared.Data.Partners.Outros.Discourse.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.DisparoTemporario;
using LordaVio.Shared.Domain.Application.Discourse;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.DisparoTemporario;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Mail;
using Moq;
using Newtonsoft.Json;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class DisparoTemporarioTests
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so every test starts with fresh mocks and
        /// no setups.
        /// </summary>
        private readonly Mock<IDisparoTemporarioRepository> _relatorio = new Mock<IDisparoTemporarioRepository>();
        private readonly Mock<ITotalDisparoEmailRepository> _totais = new Mock<ITotalDisparoEmailRepository>();
        private readonly Mock<IDisparoTemporarioAniversarioRepository> _aniversario = new Mock<IDisparoTemporarioAniversarioRepository>();
        private readonly Mock<IDisparoTemporarioBemVindoRepository> _bemVindo = new Mock<IDisparoTemporarioBemVindoRepository>();
        private readonly Guid _lojaId = Guid.NewGuid();

        /// <summary>
        /// Returns new service instances on each call, all over the same mocks; the report service
        /// is shared by every type.
        /// </summary>
        private IEnumerable<IDisparoTemporarioService> Servicos()
        {
            var relatorio = new DisparoTemporarioService(_relatorio.Object, new TotalDisparoEmailService(_totais.Object));
            return new IDisparoTemporarioService[]
            {
                new DisparoTemporarioAniversarioService(_aniversario.Object, relatorio),
                new DisparoTemporarioBemVindoService(_bemVindo.Object, relatorio),
                new DisparoTemporarioIndicacaoService(Mock.Of<IDisparoTemporarioIndicacaoRepository>(), relatorio),
                new DisparoTemporarioResgateService(Mock.Of<IDisparoTemporarioResgateRepository>(), relatorio),
                new DisparoTemporarioSaldoService(Mock.Of<IDisparoTemporarioSaldoDePontosRepository>(), relatorio)
            };
        }

        [Fact]
        public void ACampaignsDispatches_AreQueuedThenReportedCountedAndRemovedWhenSent()
        {
            // Single throws unless exactly one service reports this Tipo.
            var servico = Servicos().Single(x => x.Tipo == SettingsEnum.TipoEmail.Aniversario);
            // One eleven-digit and one fourteen-digit document, both with punctuation, so the
            // digits-only checks below show that stripping happens.
            var disparos = new[] { "111.222.333-44", "55.666.777/0001-88" }.Select(d => new DisparoTemporarioPostgreSql
            {
                Id = Guid.NewGuid(), MembroPaiId = _lojaId, Tipo = (int)SettingsEnum.TipoEmail.Aniversario, Documento = d, Template = "{}"
            }).ToList();
            var totais = new List<TotalDisparoEmail>();
            // Collects each total as it is written.
            _totais.Setup(x => x.Adicionar(It.IsAny<TotalDisparoEmail>())).Callback<TotalDisparoEmail>(totais.Add);

            // Every dispatch is queued before any is removed.
            disparos.ForEach(servico.Adicionar);
            disparos.ForEach(servico.Remover);

            // The queued entity's document holds digits only.
            _aniversario.Verify(x => x.Adicionar(It.Is<DisparoTemporarioPostgreSql>(d => d.Documento == "11122233344")), Times.Once);
            _aniversario.Verify(x => x.Adicionar(It.Is<DisparoTemporarioPostgreSql>(d => d.Documento == "55666777000188")), Times.Once);
            foreach (var disparo in disparos)
            {
                // Each removed dispatch goes to the report exactly once before leaving its type's
                // queue.
                _relatorio.Verify(x => x.Adicionar(disparo), Times.Once);
                _aniversario.Verify(x => x.Remover(disparo), Times.Once);
            }
            // One total per removed dispatch, each with Total 1, not a single total of 2.
            Assert.Equal(2, totais.Count);
            Assert.All(totais, t => Assert.Equal((_lojaId, (int)SettingsEnum.TipoEmail.Aniversario, 1L), (t.MembroPaiId, t.Tipo, t.Total)));
            // Nothing reached the welcome repository, so picking the birthday type touched only
            // its own repository.
            _bemVindo.VerifyNoOtherCalls();
        }

        [Fact]
        public void Remover_TakesTheDispatchOffTheQueueEvenWhenItsReportFails()
        {
            var servico = Servicos().Single(x => x.Tipo == SettingsEnum.TipoEmail.BemVindo);
            var disparo = new DisparoTemporarioPostgreSql { MembroPaiId = _lojaId, Documento = "111.222.333-44" };
            // The report write fails for any dispatch.
            _relatorio.Setup(x => x.Adicionar(It.IsAny<DisparoTemporarioPostgreSql>())).Throws(new InvalidOperationException("banco fora"));

            // If Remover let the report's exception escape, the test would fail right here.
            servico.Remover(disparo);

            _bemVindo.Verify(x => x.Remover(disparo), Times.Once);
        }

        [Fact]
        public void Report_KeepsTheDispatchEvenWhenItsTotalFails()
        {
            // Every total write fails.
            _totais.Setup(x => x.Adicionar(It.IsAny<TotalDisparoEmail>())).Throws(new InvalidOperationException("banco fora"));
            var disparo = new DisparoTemporarioPostgreSql { MembroPaiId = _lojaId, Documento = "111.222.333-44" };

            // Adicionar must not rethrow the total's failure, and the report must already hold the
            // stripped document.
            new DisparoTemporarioService(_relatorio.Object, new TotalDisparoEmailService(_totais.Object)).Adicionar(disparo);

            _relatorio.Verify(x => x.Adicionar(It.Is<DisparoTemporarioPostgreSql>(d => d.Documento == "11122233344")), Times.Once);
        }

        [Fact]
        public void Discourse_InvitesEachShopAndQueuesItsInvitationMail()
        {
            CdnArquivos.Publicar();
            // The company names are in lower and in upper case, and the greetings expect each word
            // capitalized. The GUID in each address means an address invited in an earlier run
            // can't cause a refusal.
            var lojas = new[] { ("loja aurora", "123.456.789-00"), ("CASA BOREAL", "987.654.321-00") }
                .Select(l => new LojaRequest { Id = Guid.NewGuid(), CompanyName = l.Item1, Document = l.Item2, Email = $"dono-{Guid.NewGuid():N}@loja.test" }).ToList();
            var fila = new List<DisparoTemporarioPostgreSql>();
            // Records the queued mails in the order they arrive.
            _bemVindo.Setup(x => x.Adicionar(It.IsAny<DisparoTemporarioPostgreSql>())).Callback<DisparoTemporarioPostgreSql>(fila.Add);

            lojas.ForEach(Convites().Convidar);

            // One mail per shop, in shop order.
            Assert.Equal(lojas.Select(l => l.Id), fila.Select(d => d.MembroPaiId));
            for (var i = 0; i < lojas.Count; i++)
            {
                // Exactly one invite must be recorded for the shop's address.
                var convite = Assert.Single(PartnerStore.List<InviteModel>("Discourse", Environment.GetEnvironmentVariable("url_discourse"), "invites"), c => c.Email == lojas[i].Email);
                // The queued Template holds the serialized mail model.
                var email = JsonConvert.DeserializeObject<SendDefaultModels>(fila[i].Template);
                Assert.Equal((int)SettingsEnum.TipoEmail.ConviteComunidade, fila[i].Tipo);
                // The document is queued with its dots and dashes removed.
                Assert.Equal(lojas[i].Document.Replace(".", "").Replace("-", ""), fila[i].Documento);
                Assert.Equal((lojas[i].Email, "Boas-vindas a Comunidade LordaVio!"), (email.To, email.Subject));
                Assert.StartsWith($"<section>Olá {(i == 0 ? "Loja Aurora" : "Casa Boreal")},", email.Body);
                // The body links to the very invite that was created for this shop.
                Assert.Contains($"<a href='{convite.Link}'>Clique nesse link</a>", email.Body);
                Assert.Contains("conheça a comunidade LordaVio", convite.CustomMessage);
            }
        }

        [Fact]
        public void Discourse_RefusesAShopAlreadyInvitedWithoutQueuingAMail()
        {
            var loja = new LojaRequest { Id = Guid.NewGuid(), CompanyName = "Loja Aurora", Email = $"dono-{Guid.NewGuid():N}@loja.test" };
            // The address is invited directly first, so Convidar meets an existing invite.
            new InviteService().Enviar(new InviteRequestModel { Email = loja.Email, CustomMessage = "convite anterior" });

            var erro = Assert.Throws<Exception>(() => Convites().Convidar(loja));

            Assert.Equal($"{loja.Email} já foi convidado.", erro.Message);
            // A refused shop gets no invitation mail queued.
            _bemVindo.VerifyNoOtherCalls();
        }

        [Fact]
        public void Discourse_NeedsTheShopsEmail()
        {
            // The shop has no Email set.
            var erro = Assert.Throws<Exception>(() => Convites().Convidar(new LojaRequest { Id = Guid.NewGuid(), CompanyName = "Loja Aurora" }));

            Assert.Equal("Campo obrigatório não informado: E-mail.", erro.Message);
        }

        /// <summary>
        /// Invitation mails go out through the welcome dispatcher, which is why these tests look at
        /// the welcome repository's mock.
        /// </summary>
        private DiscourseInviteService Convites() => new DiscourseInviteService(new InviteService(), new PreparaEmailService(), Servicos().Single(x => x.Tipo == SettingsEnum.TipoEmail.BemVindo));
    }
}
