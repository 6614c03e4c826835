/*
 * Contract for TotalDisparoEmail records that exposes only an insert.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ITotalDisparoEmailRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(TotalDisparoEmail request);
    }
}
