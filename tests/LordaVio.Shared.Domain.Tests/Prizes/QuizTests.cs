/*
 * Tests the shop survey and member answers. LojaQuizService stores a survey of a given type.
 * QuizRespostaService validates an answer against the active survey and the member's last answer,
 * stores it, and later scores it or records the shop's reply. For the widget it looks up member
 * names through MembroClienteService. The mocked repositories keep surveys and answers in lists,
 * so each answer's path can be checked in `_respostas` or through Verify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.MembrosCliente;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using IMembroClienteDescadastradoRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo.IMembroClienteDescadastradoRepository;
using IMembroClienteRemovidoRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo.IMembroClienteRemovidoRepository;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using MembroClienteRemovidoService = LordaVio.Shared.Domain.Services.MembroClienteRemovidoService;
using MembroClienteDescadastradoService = LordaVio.Shared.Domain.Services.MembroClienteDescadastradoService;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class QuizTests
    {
        private const string Pt = "pt-br";
        private readonly Guid _loja = Guid.NewGuid();
        private readonly List<LojaQuizPostgreSql> _quizzes = new List<LojaQuizPostgreSql>();
        private readonly List<QuizRespostaPostgreSql> _respostas = new List<QuizRespostaPostgreSql>();
        /// <summary>
        /// Kept as a field so tests can Verify the Pontuar and RespostaLoja calls.
        /// </summary>
        private readonly Mock<IQuizRespostaRepository> _respostaRepositorio = new Mock<IQuizRespostaRepository>();
        /// <summary>
        /// Member lookup used to fill names in the widget; a test sets up which document has a
        /// name.
        /// </summary>
        private readonly Mock<IMembroClienteRepository> _membros = new Mock<IMembroClienteRepository>();

        private (LojaQuizService Loja, QuizRespostaService Respostas) Servicos()
        {
            var quizRepositorio = new Mock<ILojaQuizRepository>();
            quizRepositorio.Setup(x => x.Adicionar(It.IsAny<LojaQuizPostgreSql>())).Callback<LojaQuizPostgreSql>(_quizzes.Add);
            // A survey is found by shop and Tipo; the tests always use Tipo 1.
            quizRepositorio.Setup(x => x.Obter(It.IsAny<LojaQuizPostgreSql>()))
                .Returns((LojaQuizPostgreSql f) => _quizzes.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Tipo == f.Tipo));
            _respostaRepositorio.Setup(x => x.Adicionar(It.IsAny<QuizRespostaPostgreSql>())).Callback<QuizRespostaPostgreSql>(_respostas.Add);
            // Returns the latest answer for the shop and document in insertion order, so an answer
            // seeded into the list counts as the previous one.
            _respostaRepositorio.Setup(x => x.ObterUltimaResposta(It.IsAny<QuizRespostaPostgreSql>()))
                .Returns((QuizRespostaPostgreSql f) => _respostas.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Documento == f.Documento));
            // Returns the shop's answers, cut to the filter's Limit.
            _respostaRepositorio.Setup(x => x.ListarParaMostrarNaLoja(It.IsAny<QuizRespostaPostgreSql>()))
                .Returns((QuizRespostaPostgreSql f) => _respostas.Where(x => x.MembroPaiId == f.MembroPaiId).Take((int)f.Limit).ToList());

            // Built with no type services and empty mocked repositories for unsubscribed and
            // removed members; only `_membros` affects these tests.
            var membroCliente = new MembroClienteService(new List<IMembroClienteTipoService>(), _membros.Object,
                new MembroClienteDescadastradoService(new Mock<IMembroClienteDescadastradoRepository>().Object, new Mock<IContatoDescadastradoRepository>().Object),
                new MembroClienteRemovidoService(new Mock<IMembroClienteRemovidoRepository>().Object));
            var loja = new LojaQuizService(quizRepositorio.Object);
            return (loja, new QuizRespostaService(_respostaRepositorio.Object, loja, membroCliente));
        }

        /// <summary>
        /// The first question gives `pontos`; the second has no Points. Both use a 30-day Period,
        /// which the repeat-answer test measures against.
        /// </summary>
        private void ConfigurarPesquisa(LojaQuizService loja, decimal pontos = 25, bool ativa = true) => loja.Adicionar(new LojaQuizViewModel
        {
            StoreId = _loja,
            Type = 1,
            Active = ativa,
            AccountManager = "dono@loja.test",
            Title = "Sua opinião",
            Settings = new List<ConfiguracaoLojaQuizViewModel>
            {
                new ConfiguracaoLojaQuizViewModel { Order = 1, Active = true, Points = pontos, Question = "De 0 a 10, recomendaria a loja?", Period = 30 },
                new ConfiguracaoLojaQuizViewModel { Order = 2, Active = true, Question = "O que podemos melhorar?", Period = 30 }
            }
        });

        /// <summary>
        /// A formatted document is sent; it is expected to be stored as digits only.
        /// </summary>
        private QuizRespostaViewModel Resposta(string documento, int nota) => new QuizRespostaViewModel
        {
            StoreId = _loja,
            Document = documento,
            Note = nota,
            Answer = "Resposta de " + documento,
            AccountManager = documento,
            Language = Pt
        };

        [Fact]
        public void MembersAnswerTheShopSurveyTheAnswersAreScoredAndShownWithTheirNames()
        {
            var (loja, respostas) = Servicos();
            ConfigurarPesquisa(loja);
            // The matcher uses the digits-only document, so the name is found only if the service
            // strips the formatting first. The second member has no match, so the mock returns
            // null.
            _membros.Setup(x => x.Obter(It.Is<MembroClientePostgreSql>(m => m.Documento == "12345678909" && m.MembroPaiId == _loja)))
                .Returns(new MembroClientePostgreSql { PrimeiroNome = "Ana" });

            respostas.Adicionar(Resposta("123.456.789-09", 10));
            respostas.Adicionar(Resposta("987.654.321-00", 6));

            Assert.Equal(new[] { "12345678909", "98765432100" }, _respostas.Select(x => x.Documento));
            Assert.Equal(new[] { 10, 6 }, _respostas.Select(x => x.Nota));
            // Both answers earn points, because the first question gives 25, and neither has been
            // scored yet.
            Assert.All(_respostas, x => Assert.True(x.GanharPontos && !x.Pontuada && x.MembroPaiId == _loja));

            var widget = respostas.ListarParaMostrarNoWidget(new QuizRespostaViewModel { StoreId = _loja }).ToList();
            // A member with no record is shown as "Visitante".
            Assert.Equal(new[] { "Ana", "Visitante" }, widget.Select(x => x.NomeCliente));

            respostas.Pontuar(new QuizRespostaViewModel { Id = _respostas[0].Id, Punctuated = true, AccountManager = "motor" });
            // Scoring passes the id, the scored flag and the responsible user on to the
            // repository.
            _respostaRepositorio.Verify(x => x.Pontuar(It.Is<QuizRespostaPostgreSql>(r => r.Id == _respostas[0].Id && r.Pontuada && r.ResponsavelAlteracao == "motor")));
        }

        [Theory]
        [InlineData(25, true)]
        [InlineData(0, false)]
        public void AnAnswerEarnsPointsOnlyWhenAnActiveQuestionGivesPoints(int pontos, bool ganha)
        {
            var (loja, respostas) = Servicos();
            ConfigurarPesquisa(loja, pontos);

            respostas.Adicionar(Resposta("123.456.789-09", 9));

            Assert.Equal(ganha, Assert.Single(_respostas).GanharPontos);
        }

        [Theory]
        [InlineData(10, false)]
        [InlineData(45, true)]
        public void AMemberAnswersAgainOnlyAfterTheSurveyPeriod(int diasDesdeAUltima, bool aceita)
        {
            var (loja, respostas) = Servicos();
            ConfigurarPesquisa(loja);
            // The earlier answer is dated back from Util.DataHoraBrasilia, the clock the period is
            // measured against here.
            _respostas.Add(new QuizRespostaPostgreSql { MembroPaiId = _loja, Documento = "12345678909", DataCadastro = Util.DataHoraBrasilia.AddDays(-diasDesdeAUltima) });

            // Record.Exception returns null when nothing is thrown, which is what the accepted
            // case expects.
            var erro = Record.Exception(() => respostas.Adicionar(Resposta("123.456.789-09", 8)));

            Assert.Equal(aceita ? 2 : 1, _respostas.Count);
            Assert.Equal(aceita ? null : Pt.NpsJaEnviada(), erro?.Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NoAnswerIsTakenWithoutAnActiveSurvey(bool configurada)
        {
            var (loja, respostas) = Servicos();
            // Covers both no survey at all and an inactive one; both give NpsNaoConfig.
            if (configurada) ConfigurarPesquisa(loja, ativa: false);

            var erro = Assert.Throws<Exception>(() => respostas.Adicionar(Resposta("123.456.789-09", 8)));

            Assert.Equal(Pt.NpsNaoConfig(), erro.Message);
            Assert.Empty(_respostas);
        }

        [Fact]
        public void TheShopRepliesToAnAnswerByItsId()
        {
            var (_, respostas) = Servicos();
            var id = Guid.NewGuid();

            respostas.RespostaLoja(new QuizRespostaViewModel { Id = id, AnswerStore = "Obrigado pelo retorno!", AccountManager = "dono@loja.test" });
            // An empty id throws. Times.Once below confirms that only the first reply reached the
            // repository.
            Assert.Throws<Exception>(() => respostas.RespostaLoja(new QuizRespostaViewModel { Id = Guid.Empty, AnswerStore = "?" }));

            _respostaRepositorio.Verify(x => x.RespostaLoja(It.Is<QuizRespostaPostgreSql>(r =>
                r.Id == id && r.RespostaLoja == "Obrigado pelo retorno!" && r.ResponsavelAlteracao == "dono@loja.test")), Times.Once);
        }
    }
}
