/*
 * Contract for LojaQuizPostgreSql records: lookup and add take a LojaQuizViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaQuizService
    {
        LojaQuizPostgreSql Obter(LojaQuizViewModel obj);
        void Adicionar(LojaQuizViewModel obj);
        /// <summary>
        /// Takes the entity type itself as the filter and returns a concrete List rather than an
        /// IEnumerable.
        /// </summary>
        List<LojaQuizPostgreSql> ListarParaDashboard(LojaQuizPostgreSql obj);
    }
}
