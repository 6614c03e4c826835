/*
 * Contract for PromocaoVtexPostgreSql rows: add, plus three lookups (Obter, ObterPor,
 * ObterPorPromocao) that each take a sample entity and return one record.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IPromocaoVtexRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        PromocaoVtexPostgreSql ObterPorPromocao(PromocaoVtexPostgreSql obj);
        PromocaoVtexPostgreSql ObterPor(PromocaoVtexPostgreSql obj);
        void Adicionar(PromocaoVtexPostgreSql obj);
        PromocaoVtexPostgreSql Obter(PromocaoVtexPostgreSql obj);
    }
}
