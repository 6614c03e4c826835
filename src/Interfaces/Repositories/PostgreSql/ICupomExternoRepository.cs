using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares fetch, add and update of CupomExternoPostgreSql, each taking an entity, plus the
    /// inherited generic SQL reads.
    /// </summary>
    public interface ICupomExternoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        CupomExternoPostgreSql Obter(CupomExternoPostgreSql request);
        void Adicionar(CupomExternoPostgreSql request);
        void Atualizar(CupomExternoPostgreSql request);
    }
}
