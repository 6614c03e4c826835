/*
 * Persistence contract for LojaDeApps, offering lookup, listing and insertion, with the entity
 * itself passed as the filter for Obter and Listar.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface ILojaDeAppsRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaDeApps Obter(LojaDeApps obj);

        IEnumerable<LojaDeApps> Listar(LojaDeApps obj);

        void Adicionar(LojaDeApps obj);

    }
}
