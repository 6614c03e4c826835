/*
 * Declares a single Adicionar over MembroDetalhePostgreSql, added to the members of
 * IBasePostgreSqlWriteReadOnlyRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroDetalheRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        
        void Adicionar(MembroDetalhePostgreSql obj);

    }
}
