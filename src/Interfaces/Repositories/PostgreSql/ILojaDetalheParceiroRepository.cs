/*
 * Extends the base PostgreSQL repository contract with one void method taking a
 * LojaDetalheParceiroPostgreSql.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaDetalheParceiroRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AdicionarOuAtualizar(LojaDetalheParceiroPostgreSql obj);
    }
}
