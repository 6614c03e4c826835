/*
 * Declares the application contract for quiz answers. Most operations take a QuizRespostaViewModel
 * and either return QuizRespostaPostgreSql entities or return nothing. No call order is fixed by
 * the interface.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IQuizRespostaService
    {
        IEnumerable<QuizRespostaPostgreSql> ListarParaMostrarNoWidget(QuizRespostaViewModel obj);
        IEnumerable<QuizRespostaPostgreSql> ListarParaMostrarNaLoja(QuizRespostaViewModel obj);
        void RespostaLoja(QuizRespostaViewModel obj);
        void Migrar(QuizRespostaViewModel obj);
        IEnumerable<QuizRespostaPostgreSql> ListarParaPontuar(QuizRespostaViewModel obj);
        QuizRespostaPostgreSql ObterUltimaResposta(QuizRespostaViewModel obj);
        IEnumerable<QuizRespostaPostgreSql> Listar(QuizRespostaViewModel obj);
        /// <summary>
        /// This is the only member that takes a QuizRespostaFiltro and returns a generic Resultado
        /// rather than entities.
        /// </summary>
        Resultado ListarPor(QuizRespostaFiltro obj);
        QuizRespostaPostgreSql Obter(QuizRespostaViewModel obj);
        void Adicionar(QuizRespostaViewModel obj);
        void Pontuar(QuizRespostaViewModel obj);
        void Remover(QuizRespostaViewModel obj);
        IEnumerable<QuizRespostaPostgreSql> ListarParaExportar(QuizRespostaViewModel obj);
    }
}
