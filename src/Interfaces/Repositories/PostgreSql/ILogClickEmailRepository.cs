/*
 * Declares members over LogClickEmailPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. ListarNumeros returns LogClickEmailViewModel items
 * rather than entities, and AdicionarAsync is the only member that returns a Task.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogClickEmailRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<LogClickEmailViewModel> ListarNumeros(LogClickEmailPostgreSql obj);
        IEnumerable<LogClickEmailPostgreSql> ListarPor(LogClickEmailPostgreSql obj);
        IEnumerable<LogClickEmailPostgreSql> Listar(LogClickEmailPostgreSql obj);
        /// <summary>
        /// The write is complete only when the returned Task finishes, so callers must await it to
        /// see completion and any exception it carries.
        /// </summary>
        Task AdicionarAsync(LogClickEmailPostgreSql obj);
    }
}
