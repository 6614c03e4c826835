/*
 * Extends the base PostgreSQL repository contract with one method that takes a
 * LojaIntegragoesExternas and returns one.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaIntegragoesExternasRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaIntegragoesExternas Obter(LojaIntegragoesExternas obj);
    }
}
