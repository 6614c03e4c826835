using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares fetch and add of CupomInternoPostgreSql, plus the inherited generic SQL reads.
    /// </summary>
    public interface ICupomInternoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        CupomInternoPostgreSql Obter(CupomInternoPostgreSql obj);
        void Adicionar(CupomInternoPostgreSql obj);
    }
}
