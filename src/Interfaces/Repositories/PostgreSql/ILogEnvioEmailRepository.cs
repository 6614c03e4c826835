/*
 * Extends IBasePostgreSqlRepository closed over LogEnvioEmail. It adds Migrar, two Listar
 * overloads keyed by membroPaiId passed as a string, and an Adicionar that returns a Task.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogEnvioEmailRepository : IBasePostgreSqlRepository<LogEnvioEmail>
    {
        void Migrar();
        /// <summary>
        /// Here offset comes before limit, the reverse of the order in the other paged interfaces.
        /// Both are int, so a swapped call still compiles.
        /// </summary>
        IEnumerable<LogEnvioEmail> Listar(string membroPaiId, string email, int offset, int limit);
        IEnumerable<LogEnvioEmail> Listar(string membroPaiId, int offset, int limit);
        /// <summary>
        /// Although the name has no Async suffix, this returns a Task, and callers must await it to
        /// see completion or failure.
        /// </summary>
        Task Adicionar(LogEnvioEmail obj);
    }
}
