/*
 * Passes reward-log entries to the injected repository for storage and listing. Usuario is
 * lowercased before each call, so saved rows and search filters use the same casing.
 */
namespace LordaVio.Shared.Domain.Application.Logs
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Packages.Common.Helpers;
    using System.Collections.Generic;

    public class LogPremioService : BaseService, ILogPremioService
    {
        private readonly ILogPremioRepository _logPremioRepository;

        public LogPremioService(ILogPremioRepository logPremioRepository)
            => _logPremioRepository = logPremioRepository;

        #region ILogPremioService

        /// <summary>
        /// The caller's LogPremio is changed in place, so after this call its Usuario holds the
        /// lowercased value that was stored.
        /// </summary>
        public void Adicionar(LogPremio request)
        {
            request.Usuario = request.Usuario.ToLowerCase();
            _logPremioRepository.Adicionar(request);
        }
        /// <summary>
        /// Lowercasing the filter keeps lookups consistent with what Adicionar stored, even when
        /// the caller passes a mixed-case user.
        /// </summary>
        public IEnumerable<LogPremio> Listar(LogPremio request)
        {
            request.Usuario = request.Usuario.ToLowerCase();
            return _logPremioRepository.Listar(request);
        }

        #endregion

    }
}
