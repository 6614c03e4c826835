/*
 * Contract for QuizRespostaPostgreSql answers. It covers listings for the loja view, scoring and
 * export, latest-answer lookup, add and remove, a Pontuar write, and filter-based listing with a
 * matching total.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IQuizRespostaRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<QuizRespostaPostgreSql> ListarParaMostrarNaLoja(QuizRespostaPostgreSql obj);
        void RespostaLoja(QuizRespostaPostgreSql obj);
        IEnumerable<QuizRespostaPostgreSql> ListarParaPontuar(QuizRespostaPostgreSql obj);
        QuizRespostaPostgreSql ObterUltimaResposta(QuizRespostaPostgreSql obj);
        IEnumerable<QuizRespostaPostgreSql> Listar(QuizRespostaPostgreSql obj);
        QuizRespostaPostgreSql Obter(QuizRespostaPostgreSql obj);
        void Remover(QuizRespostaPostgreSql obj);
        void Adicionar(QuizRespostaPostgreSql obj);
        void Pontuar(QuizRespostaPostgreSql obj);
        /// <summary>
        /// ListarPor and ObterTotalPor share QuizRespostaFiltro, while most other members take the
        /// entity itself.
        /// </summary>
        IEnumerable<QuizRespostaPostgreSql> ListarPor(QuizRespostaFiltro obj);
        QuizRespostaPostgreSql ObterTotalPor(QuizRespostaFiltro obj);
        IEnumerable<QuizRespostaPostgreSql> ListarParaExportar(QuizRespostaPostgreSql obj);
    }
}
