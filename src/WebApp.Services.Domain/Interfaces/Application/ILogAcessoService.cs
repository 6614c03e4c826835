/*
 * Application service contract for storing a LogAcesso and listing LogAcesso entries from a
 * LogAcesso request.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogAcessoService : IBaseAppService
    {
        void Adicionar(LogAcesso request);
        IEnumerable<LogAcesso> Listar(LogAcesso request);
    }
}
