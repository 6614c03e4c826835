/*
 * Contract for storing and listing LogPremio entries, where the entity passed to Listar acts as
 * the search filter.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface ILogPremioService : IBaseAppService
    {
        void Adicionar(LogPremio request);
        IEnumerable<LogPremio> Listar(LogPremio request);

    }
}
