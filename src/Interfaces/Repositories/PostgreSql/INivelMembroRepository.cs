/*
 * Contract for NivelMembroPostgreSql rows, offering only a lookup by sample entity and an insert.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface INivelMembroRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        NivelMembroPostgreSql Obter(NivelMembroPostgreSql request);
        void Adicionar(NivelMembroPostgreSql request);
    }
}
