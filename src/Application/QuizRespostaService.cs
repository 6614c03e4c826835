/*
 * Stores and queries quiz answers per store, where the store id becomes MembroPaiId on the
 * QuizRespostaPostgreSql entity passed to IQuizRespostaRepository. Adicionar first loads the
 * store's quiz setup through ILojaQuizService and runs DisponivelParaPontuar, which throws when
 * the setup is unusable or the same document answered too recently; only then is the new answer
 * built, validated and stored. Documents go through Util.ToReplaceCpfCnpj before being stored or
 * used as a filter, so stored values and lookups get the same handling. The widget listing adds
 * customer first names from IMembroClienteService to the first page of store answers.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Domain.Entities.Generico;
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Filtros;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Packages.Common.Enums;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Packages.ResourceManager;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Classe de serviço quiz resposta.
    /// </summary>
    /// <seealso cref="BaseService" />
    /// <seealso cref="IQuizRespostaService" />
    public class QuizRespostaService : BaseService, IQuizRespostaService
    {
        private readonly IQuizRespostaRepository _quizRespostaRepository;
        private readonly ILojaQuizService _lojaQuizService;
        private readonly IMembroClienteService _membroClienteService;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuizRespostaService"/> class.
        /// </summary>
        /// <param name="quizRespostaRepository">The quiz resposta repository.</param>
        /// <param name="lojaQuizService">The loja quiz service.</param>
        /// <param name="membroClienteService">The membro cliente service.</param>
        public QuizRespostaService(IQuizRespostaRepository quizRespostaRepository, ILojaQuizService lojaQuizService, IMembroClienteService membroClienteService)
        {
            _quizRespostaRepository = quizRespostaRepository;
            _lojaQuizService = lojaQuizService;
            _membroClienteService = membroClienteService;
        }

        /// <summary>
        /// Pontuars the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Pontuar(QuizRespostaViewModel obj)
        {
            // Only the fields for the scoring change are set: Id picks the row, Pontuada carries
            // the new state, and the alteration user and time are stamped with
            // Util.DataHoraBrasilia.
            var resposta = new QuizRespostaPostgreSql() { ResponsavelAlteracao = obj.AccountManager, DataAlteracao = Util.DataHoraBrasilia, Pontuada = obj.Punctuated, Id = obj.Id };
            _quizRespostaRepository.Pontuar(resposta);
        }

        /// <summary>
        /// Adicionars the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Adicionar(QuizRespostaViewModel obj)
        {
            // The handled document is written back into obj, so the availability check and the new
            // row both use it.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);
            // The setup is always looked up as TipoQuiz.Resgatar, whatever obj.Type holds;
            // obj.Type is only stored on the answer.
            var lojaQuiz = _lojaQuizService.Obter(new LojaQuizViewModel { StoreId = obj.StoreId, Type = (int)SettingsEnum.TipoQuiz.Resgatar });
            // Throws before anything is written. It also throws when lojaQuiz is null, so
            // lojaQuiz.Resultado below is only reached with a loaded setup.
            DisponivelParaPontuar(obj, lojaQuiz);
            // GanharPontos is true when at least one result entry is active and has Pontos above
            // zero. Pontuada starts false so the answer can be scored later, and DataCadastro is
            // not set here.
            var resposta = new QuizRespostaPostgreSql()
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
                Nota = obj.Note,
                Tipo = obj.Type,
                Resposta = obj.Answer,
                Requisicao = obj.Request,
                ResponsavelCadastro = obj.AccountManager,
                GanharPontos = lojaQuiz.Resultado.Any(x => x.Ativo && x.Pontos > 0),
                Ativo = true,
                Pontuada = false,
                RespostaLoja = obj.AnswerStore
            };
            // Validation runs on the built entity, not on the view model, right before the insert.
            QuizRespostaPostgreSqlValidation.Validar(resposta);
            _quizRespostaRepository.Adicionar(resposta);
        }

        /// <summary>
        /// Adicionars the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        [Obsolete("Remover após migração")]
        public void Migrar(QuizRespostaViewModel obj)
        {
            // Migrar copies every field from the view model, including Id, dates, Ativo, Pontuada
            // and GanharPontos, and skips the quiz setup lookup and the availability check that
            // Adicionar applies.
            var resposta = new QuizRespostaPostgreSql()
            {
                MembroPaiId = obj.StoreId,
                Documento = Util.ToReplaceCpfCnpj(obj.Document),
                Nota = obj.Note,
                Tipo = obj.Type,
                Resposta = obj.Answer,
                Requisicao = obj.Request,
                ResponsavelCadastro = obj.AccountManager,
                GanharPontos = obj.EarnPoints,
                DataCadastro = obj.DateRegister,
                DataAlteracao = obj.DataChange,
                ResponsavelAlteracao = obj.ResponsibleForChange,
                Id = obj.Id,
                Ativo = obj.Active,
                Pontuada = obj.Punctuated,
                RespostaLoja = obj.AnswerStore,

            };
            QuizRespostaPostgreSqlValidation.Validar(resposta);
            _quizRespostaRepository.Adicionar(resposta);
        }

        /// <summary>
        /// Listars to show store.
        /// </summary>
        /// <param name="obj">The object.</param>
        public IEnumerable<QuizRespostaPostgreSql> ListarParaMostrarNaLoja(QuizRespostaViewModel obj)
        {
            // Only store, Limit and Offset are passed as filters; the document and flags in obj
            // are ignored.
            return _quizRespostaRepository.ListarParaMostrarNaLoja(new QuizRespostaPostgreSql { MembroPaiId = obj.StoreId, Limit = obj.Limit, Offset = obj.Offset });
        }

        /// <summary>
        /// Listars to show widget.
        /// </summary>
        /// <param name="obj">The object.</param>
        public IEnumerable<QuizRespostaPostgreSql> ListarParaMostrarNoWidget(QuizRespostaViewModel obj)
        {
            // The widget always takes the first 10 answers of the store; obj.Limit and obj.Offset
            // are not used.
            var query = ListarParaMostrarNaLoja(new QuizRespostaViewModel { StoreId = obj.StoreId, Limit = 10, Offset = 0 });
            foreach (var item in query)
            {
                // Each customer lookup is wrapped on its own, so an exception for one item leaves
                // its NomeCliente unchanged and the loop goes on with the next item.
                try
                {
                    var membroCliente = _membroClienteService.ObterPor(new MembroClientePostgreSql { Documento = item.Documento, MembroPaiId = obj.StoreId, Ativo = true });
                    // "Visitante" is used when no active customer matches the document in that
                    // store or the match has a blank first name.
                    item.NomeCliente = string.IsNullOrWhiteSpace(membroCliente?.PrimeiroNome) ? "Visitante" : membroCliente?.PrimeiroNome;
                }
                catch { }
            }
            return query;
        }

        /// <summary>
        /// Listars the filter.
        /// </summary>
        /// <param name="obj">The object.</param>
        public IEnumerable<QuizRespostaPostgreSql> Listar(QuizRespostaViewModel obj)
        {
            // Filters by handled document, store, Pontuada and GanharPontos together.
            return _quizRespostaRepository.Listar(new QuizRespostaPostgreSql { Documento = Util.ToReplaceCpfCnpj(obj.Document), MembroPaiId = obj.StoreId, Pontuada = obj.Punctuated, GanharPontos = obj.EarnPoints });
        }

        /// <summary>
        /// Listars to export.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public IEnumerable<QuizRespostaPostgreSql> ListarParaExportar(QuizRespostaViewModel obj)
        {
            return _quizRespostaRepository.ListarParaExportar(new QuizRespostaPostgreSql { MembroPaiId = obj.StoreId, Limit = obj.Limit, Offset = obj.Offset });
        }

        /// <summary>
        /// Listars the by.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public Resultado ListarPor(QuizRespostaFiltro obj)
        {
            // PreencherLimit is called on the filter before its Limit and Offset are read for the
            // paged result.
            obj.PreencherLimit(obj);
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);
            // The page and the total come from two separate queries with the same filter;
            // Resultado combines the page with TotalRegistros, Limit and Offset.
            var list = _quizRespostaRepository.ListarPor(obj);
            var total = _quizRespostaRepository.ObterTotalPor(obj);
            return new Resultado(list, total.TotalRegistros, obj.Limit, obj.Offset);
        }

        /// <summary>
        /// Obters the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public QuizRespostaPostgreSql Obter(QuizRespostaViewModel obj)
        {
            return _quizRespostaRepository.Obter(new QuizRespostaPostgreSql { Documento = Util.ToReplaceCpfCnpj(obj.Document), MembroPaiId = obj.StoreId });
        }

        /// <summary>
        /// Rs the loja.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <exception cref="Exception">Informe o id da resposta</exception>
        public void RespostaLoja(QuizRespostaViewModel obj)
        {
            // An Id left at its default value is rejected, since the update is keyed only by Id.
            if (obj.Id == default)
            {
                throw new Exception("Informe o id da resposta");
            }

            // The entity carries only Id, the store's reply and the alteration user and time.
            var resposta = new QuizRespostaPostgreSql()
            {
                Id = obj.Id,
                RespostaLoja = obj.AnswerStore,
                ResponsavelAlteracao = obj.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia
            };
            _quizRespostaRepository.RespostaLoja(resposta);
        }

        /// <summary>
        /// Removers the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <exception cref="Exception">Informe o id da resposta e o id da loja.</exception>
        public void Remover(QuizRespostaViewModel obj)
        {
            // Both Id and StoreId must be set; the entity passed on for removal carries only Id.
            if (obj.Id == default || obj.StoreId == default)
            {
                throw new Exception("Informe o id da resposta e o id da loja.");
            }

            var resposta = new QuizRespostaPostgreSql() { Id = obj.Id };
            _quizRespostaRepository.Remover(resposta);
        }

        /// <summary>
        /// Listars to punctuate.
        /// </summary>
        /// <param name="obj">The object.</param>
        public IEnumerable<QuizRespostaPostgreSql> ListarParaPontuar(QuizRespostaViewModel obj)
        {
            // Filters by Pontuada, GanharPontos and store.
            return _quizRespostaRepository.ListarParaPontuar(new QuizRespostaPostgreSql { Pontuada = obj.Punctuated, GanharPontos = obj.EarnPoints, MembroPaiId = obj.StoreId });
        }

        /// <summary>
        /// Obters the last response.
        /// </summary>
        /// <param name="obj">The object.</param>
        public QuizRespostaPostgreSql ObterUltimaResposta(QuizRespostaViewModel obj)
        {
            // The document is handled here too, so callers may pass it raw.
            return _quizRespostaRepository.ObterUltimaResposta(new QuizRespostaPostgreSql { Documento = Util.ToReplaceCpfCnpj(obj.Document), MembroPaiId = obj.StoreId });
        }

        /// <summary>
        /// Disponiveis the para pontuar.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="lojaQuizPostgreSql">The loja quiz postgre sql.</param>
        /// <exception cref="Exception">
        /// </exception>
        private void DisponivelParaPontuar(QuizRespostaViewModel obj, LojaQuizPostgreSql lojaQuizPostgreSql)
        {
            // Throws when the setup is missing, inactive or has no active result entry. The
            // message comes from obj.Language, so with no Language the exception has a null
            // message.
            if (lojaQuizPostgreSql == null || !lojaQuizPostgreSql.Ativo || !lojaQuizPostgreSql.Resultado.Any(x => x.Ativo))
            {
                throw new Exception(obj.Language?.NpsNaoConfig());
            }

            // Latest answer for this store and document; null when the document never answered,
            // and then the loop below never blocks.
            var quizResposta = ObterUltimaResposta(new QuizRespostaViewModel() { StoreId = obj.StoreId, Document = obj.Document });
            var enviarNovaPesquisa = true;
            // Every result entry is checked, active or not, and any one whose Periodo covers the
            // days since the last answer blocks a new one. Example: last answer 10 days ago with
            // entries of Periodo 7 and 30 gives 10 <= 30, so it is blocked; with only Periodo 7 it
            // is allowed.
            foreach (var configuracaoLojaQuiz in lojaQuizPostgreSql?.Resultado)
            {
                if (configuracaoLojaQuiz != null && quizResposta != null && Util.TotalDays(quizResposta.DataCadastro, Util.DataHoraBrasilia) <= configuracaoLojaQuiz.Periodo)
                {
                    enviarNovaPesquisa = false;
                }
            }
            // Blocked documents get the NpsJaEnviada message, again null when obj.Language is
            // null.
            if (!enviarNovaPesquisa)
            {
                throw new Exception(obj.Language?.NpsJaEnviada());
            }
        }
    }
}
