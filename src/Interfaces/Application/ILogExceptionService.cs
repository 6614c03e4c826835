/*
 * Contract for storing a LogException record and listing records for a LogException request.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogExceptionService : IBaseAppService
    {
        void Adicionar(LogException obj);
        IEnumerable<LogException> Listar(LogException obj);
    }
}
