/*
 * Declares only Obter and Adicionar over LojaScriptPostgreSql, each taking the entity as its sole
 * argument, added to the members of IBasePostgreSqlWriteReadOnlyRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaScriptRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaScriptPostgreSql Obter(LojaScriptPostgreSql obj);
        void Adicionar(LojaScriptPostgreSql obj);

    }
}
