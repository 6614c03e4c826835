/*
 * Declares listing and adding of LogEnvioEmail records. Unlike the sibling log services, ids
 * arrive as strings and Adicionar returns a Task, so completion is observed by awaiting it.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogEnvioEmailService
    {
        IEnumerable<LogEnvioEmail> Listar(string membroPaiId, string email, int offset, int limit);

        Task Adicionar(LogEnvioEmail obj);

        /// <summary>
        /// Returns void, so callers receive no list from it.
        /// </summary>
        void ListarParaCliente(string membroPaiId);
    }
}
