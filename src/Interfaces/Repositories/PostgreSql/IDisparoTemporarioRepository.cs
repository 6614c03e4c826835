using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares add and remove of DisparoTemporarioPostgreSql rows, a listing capped by an int
    /// limit, and a total returned as a DisparoTemporarioViewModel for a lojaId Guid.
    /// </summary>
    public interface IDisparoTemporarioRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(DisparoTemporarioPostgreSql obj);
        void Remover(DisparoTemporarioPostgreSql obj);
        IEnumerable<DisparoTemporarioPostgreSql> Listar(int limit);
        DisparoTemporarioViewModel ObterTotal(System.Guid lojaId);
    }
}
