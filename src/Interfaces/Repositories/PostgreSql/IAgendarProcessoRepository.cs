/*
 * Declares listing and adding AgendarProcessoPostgreSql rows, on top of the inherited generic SQL
 * reads.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IAgendarProcessoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<AgendarProcessoPostgreSql> Listar(AgendarProcessoPostgreSql obj);
        void Adicionar(AgendarProcessoPostgreSql obj);
    }
}
