/*
 * Declares Obter and Adicionar over LojaDetalhePostgreSql, each taking the entity as its only
 * argument, added to the members of IBasePostgreSqlWriteReadOnlyRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaDetalheRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaDetalhePostgreSql Obter(LojaDetalhePostgreSql obj);
        void Adicionar(LojaDetalhePostgreSql obj);

    }
}
