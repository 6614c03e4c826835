/*
 * Passes access-log entries to the repository for storage and for lookup. Before either call,
 * Usuario is replaced with the result of Util.ToLowerCase, so stored values and query filters go
 * through the same conversion.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogAcessoService : BaseService, ILogAcessoService
    {
        private readonly ILogAcessoRepository _logAcessoRepository;

        public LogAcessoService(ILogAcessoRepository logAcessoRepository)
        {
            _logAcessoRepository = logAcessoRepository;
        }

        public void Adicionar(LogAcesso request)
        {
            request.Usuario = Util.ToLowerCase(request.Usuario);

            _logAcessoRepository.Adicionar(request);
        }

        public IEnumerable<LogAcesso> Listar(LogAcesso request)
        {
            // The filter gets the same conversion as Adicionar applies before storing, so a lookup
            // by Usuario matches entries written through this service.
            request.Usuario = Util.ToLowerCase(request.Usuario);

            return _logAcessoRepository.Listar(request);
        }
    }
}
