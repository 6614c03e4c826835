/*
 * Drives the report-export service end to end: a request is stored through a faked request
 * repository, ExportarFila pushes the queued report types through RabbitMQ, and Exportar builds
 * the workbook, writes it under the local S3 folder and mails its link to the shop. The
 * constructor backs each data repository with a few rows of this shop. Those rows are filtered by
 * shop id and paged by offset and limit, so rows of other shops never appear. _pedidos is the
 * state the service and the assertions share: Adicionar appends to it, Listar answers copies of
 * its active rows, and Remover writes Ativo and Tipo back into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using RabbitMQ.Client;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class ReportExportTests
    {
        private readonly ShopAccounts _contas = new ShopAccounts();
        /// <summary>
        /// Adicionar stores the service's own instance; after that, only the Remover callback
        /// changes a stored row.
        /// </summary>
        private readonly List<ExportarRelatorioPostgreSql> _pedidos = new List<ExportarRelatorioPostgreSql>();
        private readonly Fila _fila = new Fila();
        private readonly LojaPostgreSql _loja;

        /// <summary>The caller's RabbitMQ repositories over the real channel: each send declares the queue (dropped after a minute unused).</summary>
        private sealed class Fila : ISendRepository, IReceiveRepository
        {
            /// <summary>
            /// Every body read from a queue, in reading order; the tests search it for exported
            /// values and check its last entry.
            /// </summary>
            public List<string> Lidas { get; } = new List<string>();

            public void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null)
            {
                // Publishing to the default exchange delivers to the queue named by the routing
                // key, so the queue is declared first. It is non-durable, and an x-expires of
                // 60000 ms deletes it after a minute without use.
                channel.QueueDeclare(send.Queue, false, false, false, new Dictionary<string, object> { ["x-expires"] = 60000 });
                channel.BasicPublish("", send.RoutingKey, basicProperties, Encoding.UTF8.GetBytes(send.Message));
            }

            public string Receive(IModel channel, SendRabbitMq send)
            {
                // autoAck true removes the message as it is read; an empty queue gives null, and
                // then nothing is recorded.
                var mensagem = channel.BasicGet(send.Queue, true);
                if (mensagem == null)
                    return null;
                Lidas.Add(Encoding.UTF8.GetString(mensagem.Body.ToArray()));
                return Lidas.Last();
            }

            public long GetMessageCount(IModel channel, string queue) => channel.MessageCount(queue);
        }

        public ReportExportTests()
        {
            // The method body is empty. Calling it runs CdnArquivos' static constructor, which
            // posts the templates, the report mail among them, once per process.
            CdnArquivos.Publicar();
            _loja = _contas.NovaLoja("senha");
            // A name unique to this shop lets the company-address test pick its own mail among
            // others sent to that same address.
            _loja.RazaoSocial = "Loja " + _loja.Id.ToString("N");
            // One Fila instance acts as both sender and receiver, so Lidas sees every message read
            // back.
            _contas.Container.Put<ISendRepository>(_fila).Put<IReceiveRepository>(_fila);
            var id = _loja.Id;

            var pedidos = _contas.Container.Repo<IExportarRelatorioRepository>();
            pedidos.Setup(x => x.Adicionar(It.IsAny<ExportarRelatorioPostgreSql>())).Callback<ExportarRelatorioPostgreSql>(_pedidos.Add);
            // Only active requests are listed, as fresh objects carrying four fields. The
            // service's edits to a listed request therefore reach _pedidos only through Remover.
            pedidos.Setup(x => x.Listar()).Returns(() => _pedidos.Where(x => x.Ativo).Select(x => new ExportarRelatorioPostgreSql { Id = x.Id, MembroPaiId = x.MembroPaiId, Tipo = x.Tipo, ResponsavelCadastro = x.ResponsavelCadastro }).ToList());
            pedidos.Setup(x => x.Remover(It.IsAny<ExportarRelatorioPostgreSql>())).Callback<ExportarRelatorioPostgreSql>(r =>
            {
                // Single throws unless exactly one stored request has the id. Remover copies just
                // Ativo and Tipo, which the tests read as the request's outcome.
                var pedido = _pedidos.Single(x => x.Id == r.Id);
                (pedido.Ativo, pedido.Tipo) = (r.Ativo, r.Tipo);
            });

            MotorDePontoPostgreSql Ponto(string doc, decimal pontos, string responsavel) => new MotorDePontoPostgreSql { MembroPaiId = id, Documento = doc, Pontos = pontos, ResponsavelCadastro = responsavel, Status = SettingsEnum.StatusPontuacao.Credito };
            // One credit row is registered by the shop and two by the account manager. The
            // customized report, filtered by the manager, therefore expects only the last two
            // documents.
            var pontos = new[] { Ponto("11122233344", 150, "loja"), Ponto("55566677788", 30, "positiva"), Ponto("99988877766", 12, "positiva") };
            var motor = _contas.Container.Repo<IMotorDePontoRepository>();
            // A null ResponsavelCadastro in the filter returns all three rows; any other value
            // keeps only the rows registered by it.
            motor.Setup(x => x.ListarParaExportar(It.IsAny<MotorDePontoPostgreSql>())).Returns<MotorDePontoPostgreSql>(m =>
                Pagina(pontos.Where(x => x.MembroPaiId == m.MembroPaiId && (m.ResponsavelCadastro == null || x.ResponsavelCadastro == m.ResponsavelCadastro)), m.Offset, m.Limit));
            motor.Setup(x => x.ListarParaExportarResgates(It.IsAny<MotorDePontoPostgreSql>())).Returns<MotorDePontoPostgreSql>(m =>
                Pagina(new[] { Ponto("44455566677", -80, "loja") }.Where(x => x.MembroPaiId == m.MembroPaiId), m.Offset, m.Limit));

            var hoje = Util.DataHoraBrasilia;
            // hoje.Month % 12 + 1 is the next month (December, 12, wraps to 1). Only the second
            // member has a birthday this month, so the birthdays report lists only that member.
            var membros = new[]
            {
                new MembroClientePostgreSql { MembroPaiId = id, PrimeiroNome = "Ana", Documento = "11122233344", DataNascimento = new DateTime(1990, hoje.Month % 12 + 1, 10) },
                new MembroClientePostgreSql { MembroPaiId = id, PrimeiroNome = "Bia", Documento = "55566677788", DataNascimento = new DateTime(1988, hoje.Month, 20) }
            };
            var membroRepo = _contas.Container.Repo<IMembroClienteRepository>();
            membroRepo.Setup(x => x.Listar(It.IsAny<MembroClientePostgreSql>())).Returns<MembroClientePostgreSql>(m => Pagina(membros.Where(x => x.MembroPaiId == m.MembroPaiId), m.Offset, m.Limit));
            // Matches on the month alone, taken from the filter's DataNascimento.
            membroRepo.Setup(x => x.ListarAniversariantes(It.IsAny<MembroClientePostgreSql>())).Returns<MembroClientePostgreSql>(m =>
                Pagina(membros.Where(x => x.MembroPaiId == m.MembroPaiId && x.DataNascimento.Value.Month == m.DataNascimento.Value.Month), m.Offset, m.Limit));

            // There are three entries of three types. Each gamification report asks for one Tipo,
            // so coupons, testimony and photo each get a single row.
            var jogos = new[]
            {
                new GamificacaoPostgreSql { MembroPaiId = id, Documento = "11122233344", Tipo = SettingsEnum.TipoGamificacao.CupomDesconto, Cupom = "achei10", Pontos = 10 },
                new GamificacaoPostgreSql { MembroPaiId = id, Documento = "55566677788", Tipo = SettingsEnum.TipoGamificacao.Depoimento, Depoimento = "Adorei a loja", Pontos = 5 },
                new GamificacaoPostgreSql { MembroPaiId = id, Documento = "55566677788", Tipo = SettingsEnum.TipoGamificacao.FotoPerfil, Imagem = "foto-bia.png", Pontos = 5 }
            };
            _contas.Container.Repo<IGamificacaoRepository>().Setup(x => x.ListarParaRelatorio(It.IsAny<GamificacaoFiltro>())).Returns<GamificacaoFiltro>(f =>
                Pagina(jogos.Where(x => x.MembroPaiId == f.MembroPaiId && x.Tipo == f.Tipo), f.Offset, f.Limit));
            _contas.Container.Repo<IPremioCupomLogRepository>().Setup(x => x.ListarParaExportar(It.IsAny<PremioCupomLogPostgreSql>())).Returns<PremioCupomLogPostgreSql>(p =>
                Pagina(new[] { new PremioCupomLogPostgreSql { MembroPaiId = id, Documento = "11122233344", Nome = "Vale 20", Codigo = "RESG-20", ValorCupom = 20 } }.Where(x => x.MembroPaiId == p.MembroPaiId), p.Offset, p.Limit));
            _contas.Container.Repo<IQuizRespostaRepository>().Setup(x => x.ListarParaExportar(It.IsAny<QuizRespostaPostgreSql>())).Returns<QuizRespostaPostgreSql>(q =>
                Pagina(new[] { new QuizRespostaPostgreSql { MembroPaiId = id, Nota = 9, Resposta = "Entrega rapida" }, new QuizRespostaPostgreSql { MembroPaiId = id, Nota = 3, Resposta = "Caro" } }.Where(x => x.MembroPaiId == q.MembroPaiId), q.Offset, q.Limit));
        }

        /// <summary>
        /// Applies Skip and Take with the long offset and limit cast to int. For three rows, offset
        /// 0 with limit 50 returns all three, and offset 50 returns an empty page.
        /// </summary>
        private static List<T> Pagina<T>(IEnumerable<T> itens, long offset, long limit) => itens.Skip((int)offset).Take((int)limit).ToList();

        /// <summary>
        /// Resolved anew on each use from the container that holds the fakes above.
        /// </summary>
        private IExportarRelatorioService Servico => _contas.Container.Get<IExportarRelatorioService>();

        /// <summary>The column of the workbook the e-mail's link points at, read from the S3 stand-in's folder.</summary>
        private static List<string> Coluna(string corpo, string coluna)
        {
            // The first href in the body holds the workbook's key. The workbook is opened as a zip
            // from the upload.example directory under the aws_s3_local folder.
            var chave = Regex.Match(corpo, "href=\"([^\"]+)\"").Groups[1].Value;
            using var zip = ZipFile.OpenRead(Path.Combine(Environment.GetEnvironmentVariable("aws_s3_local"), "upload.example", chave));
            using var leitor = zip.GetEntry("xl/worksheets/sheet1.xml").Open();
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            // Each row becomes the text of its cells, in order. Row 0 is the header, so the index
            // found there selects the value in every later row. A missing header gives index -1,
            // and the lookup then throws.
            var linhas = XDocument.Load(leitor).Descendants(ns + "row").Select(r => r.Elements(ns + "c").Select(c => c.Value).ToList()).ToList();
            var indice = linhas[0].IndexOf(coluna);
            return linhas.Skip(1).Select(x => x[indice]).ToList();
        }

        /// <summary>
        /// tipo is the requested type; fila says whether ExportarFila handles it or throws
        /// NotSupportedException; nome is the report name in the mail; coluna is a sheet header;
        /// valores holds that column's expected cells joined by '|'.
        /// </summary>
        [Theory]
        [InlineData("points", true, "Pontos", "Document", "11122233344|55566677788|99988877766")]
        [InlineData("customized-points", true, "Pontos (relatório customizado)", "Document", "55566677788|99988877766")]
        [InlineData("reedem", false, "Resgates", "Document", "44455566677")]
        [InlineData("client-all", true, "Clientes", "Firstname", "Ana|Bia")]
        [InlineData("birthdays", false, "Aniversariantes", "Firstname", "Bia")]
        [InlineData("coupons", true, "Cupoms", "Coupon", "achei10")]
        [InlineData("redeemed-coupons", true, "Cupoms resgatados", "Code", "RESG-20")]
        [InlineData("testimony", true, "Depoimentos", "Testimony", "Adorei a loja")]
        [InlineData("photo", true, "Fotos", "Image", "foto-bia.png")]
        [InlineData("nps", true, "Pesquisa NPS", "Note", "Entrega rapida|Caro")]
        public void A_requested_report_goes_through_the_queue_into_a_workbook_on_S3_whose_link_is_mailed_to_the_shop(string tipo, bool fila, string nome, string coluna, string valores)
        {
            var esperados = valores.Split('|');

            // The account manager set here is what narrows the customized points report to the
            // manager's rows.
            Servico.Solicitar(new ExportarRelatorioViewModel { StoreId = _loja.Id, Type = tipo, AccountManager = "positiva" });
            // Queued types are fed through RabbitMQ before Exportar runs; for the other types,
            // ExportarFila must refuse.
            if (fila)
                Servico.ExportarFila();
            else
                Assert.Throws<NotSupportedException>(() => Servico.ExportarFila());
            Servico.Exportar();

            // Corpo throws unless exactly one mail reached the shop.
            var corpo = ShopMail.Corpo(_loja.Email);
            Assert.Contains($"Ola {_loja.RazaoSocial.ToTitleCase()}, seu relatorio de {nome}", corpo);
            Assert.Equal(esperados, Coluna(corpo, coluna));
            // For queued types, every expected value appears in some message read from the queue;
            // for the other types, no message carries any of them.
            Assert.All(esperados, v => Assert.Equal(fila, _fila.Lidas.Any(m => m.Contains(v))));
            // The last body read during a queued export is the literal [], and nothing at all is
            // read for the other types.
            Assert.Equal(fila ? "[]" : null, _fila.Lidas.LastOrDefault());
            // The single request ends inactive, with its Tipo rewritten as the type and the
            // request id joined by '|', for example points|<id>.
            Assert.Equal(($"{tipo}|{_pedidos[0].Id}", false), (_pedidos.Single().Tipo, _pedidos.Single().Ativo));
        }

        /// <summary>
        /// Cases: a blank type for a real shop, or a valid type for Guid.Empty.
        /// </summary>
        [Theory]
        [InlineData(" ", false)]
        [InlineData("points", true)]
        public void A_request_without_type_or_shop_is_refused(string tipo, bool semLoja)
        {
            // Assert.Throws requires exactly System.Exception, not a subclass.
            var erro = Assert.Throws<Exception>(() => Servico.Solicitar(new ExportarRelatorioViewModel { StoreId = semLoja ? Guid.Empty : _loja.Id, Type = tipo }));

            Assert.StartsWith("Informe o Id da Loja e o Tipo", erro.Message);
            // Nothing reaches the request table when the request is refused.
            Assert.Empty(_pedidos);
        }

        [Fact]
        public void A_request_of_an_unknown_type_stays_pending_and_one_of_a_vanished_shop_is_closed_without_email()
        {
            // An unknown type for the test's shop, followed by a known type for a shop absent from
            // the account tables.
            Servico.Solicitar(new ExportarRelatorioViewModel { StoreId = _loja.Id, Type = "emails" });
            Servico.Solicitar(new ExportarRelatorioViewModel { StoreId = Guid.NewGuid(), Type = "points" });

            Servico.Exportar();

            // The unknown type stays active with its type unchanged. The absent shop's request is
            // closed like a finished one, with its type rewritten, yet no mail reaches the test's
            // shop.
            Assert.Equal(new[] { ("emails", true), ($"points|{_pedidos[1].Id}", false) }, _pedidos.Select(x => (x.Tipo, x.Ativo)));
            Assert.Empty(ShopMail.Corpos(_loja.Email));
        }

        [Fact]
        public void The_positiva_export_mails_the_points_of_one_account_manager_to_the_company_report_address()
        {
            // Mails to a fixed company address that other mails may share, hence the pick by the
            // shop's title-cased name.
            _contas.Container.Get<IExportarRelatorioService>().ExportarPositiva("positiva", _loja.Id, 50);

            var corpo = ShopMail.Corpos("relatorio@empresa.example").Single(x => x.Contains(_loja.RazaoSocial.ToTitleCase()));
            Assert.Contains("seu relatorio de Pontos (relatório customizado)", corpo);
            // Only the two rows registered by the account manager appear.
            Assert.Equal(new[] { "55566677788", "99988877766" }, Coluna(corpo, "Document"));
        }
    }
}
