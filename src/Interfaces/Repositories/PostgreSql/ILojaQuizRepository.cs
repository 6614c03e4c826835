/*
 * Declares Obter, Adicionar and ListarParaDashboard over LojaQuizPostgreSql, added to the members
 * of IBasePostgreSqlWriteReadOnlyRepository. Every member takes the entity as input, and
 * ListarParaDashboard returns a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaQuizRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaQuizPostgreSql Obter(LojaQuizPostgreSql obj);
        void Adicionar(LojaQuizPostgreSql obj);

        IEnumerable<LojaQuizPostgreSql> ListarParaDashboard(LojaQuizPostgreSql obj);
    }
}
