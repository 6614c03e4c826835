/*
 * Persistence contract for LogPremio entries. LogPremioService calls it after lowercasing Usuario,
 * and the entity passed to Listar doubles as the filter.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface ILogPremioRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(LogPremio request);
        IEnumerable<LogPremio> Listar(LogPremio request);
    }
}
