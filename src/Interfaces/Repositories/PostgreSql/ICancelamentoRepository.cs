/*
 * Declares adding and fetching CancelamentoPostgreSql records, on top of the inherited generic SQL
 * reads.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ICancelamentoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(CancelamentoPostgreSql obj);
        CancelamentoPostgreSql Obter(CancelamentoPostgreSql obj);
    }
}
