/*
 * Contract for email click logs stored as LogClickEmailPostgreSql. It offers a plain listing, a
 * Resultado-wrapped listing, a listing of LogClickEmailViewModel figures, and an asynchronous add.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using MongoDB.Bson;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogClickEmailService
    {
        IEnumerable<LogClickEmailViewModel> ListarNumeros(LogClickEmailPostgreSql obj);
        Resultado ListarPor(LogClickEmailPostgreSql log);
        IEnumerable<LogClickEmailPostgreSql> Listar(LogClickEmailPostgreSql log);
        /// <summary>
        /// The only asynchronous member here. Callers must await the returned Task to observe
        /// completion or an exception.
        /// </summary>
        Task AdicionarAsync(LogClickEmailPostgreSql log);
    }
}
