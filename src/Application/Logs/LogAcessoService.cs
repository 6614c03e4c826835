/*
 * Writes and queries access-log entries through the injected repository. Each call first
 * lowercases the entry's Usuario, so stored names and lookup filters share one casing.
 */
namespace LordaVio.Shared.Domain.Application.Logs
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Packages.Common.Helpers;
    using System.Collections.Generic;

    public class LogAcessoService : BaseService, ILogAcessoService
    {
        private readonly ILogAcessoRepository _logAcessoRepository;

        public LogAcessoService(ILogAcessoRepository logAcessoRepository)
            => _logAcessoRepository = logAcessoRepository;

        #region ILogAcessoService

        /// <summary>
        /// Changes the caller's entity in place: the request comes back with Usuario already
        /// lowercased, and that is the value the repository stores.
        /// </summary>
        public void Adicionar(LogAcesso request)
        {
            request.Usuario = request.Usuario.ToLowerCase();
            _logAcessoRepository.Adicionar(request);
        }
        /// <summary>
        /// The filter is lowercased the same way, so a mixed-case user name still matches entries
        /// saved through Adicionar.
        /// </summary>
        public IEnumerable<LogAcesso> Listar(LogAcesso request)
        {
            request.Usuario = request.Usuario.ToLowerCase();
            return _logAcessoRepository.Listar(request);
        }

        #endregion

    }
}
