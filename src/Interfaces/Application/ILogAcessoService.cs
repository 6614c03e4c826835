/*
 * Contract for storing access-log entries and listing them, with the same LogAcesso type serving
 * as the record to add and as the listing filter.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface ILogAcessoService : IBaseAppService
    {
        void Adicionar(LogAcesso request);
        IEnumerable<LogAcesso> Listar(LogAcesso request);

    }
}
