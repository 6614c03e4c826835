/*
 * Exposes Info, Trace and Error logging to application code by forwarding each call unchanged to
 * the read-only PostgreSQL base repository, which does the actual writing. The optional obj and
 * message parameters default to null and are passed through as they are.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application
{
    public class LogManagerService : ILogManagerService
    {
        private readonly IBasePosgreSqlReadOnlyRepository _basePosgreSqlReadOnlyRepository;

        public LogManagerService(IBasePosgreSqlReadOnlyRepository basePosgreSqlReadOnlyRepository)
        {
            _basePosgreSqlReadOnlyRepository = basePosgreSqlReadOnlyRepository;
        }

        public void Info(string message, object obj = null)
            => _basePosgreSqlReadOnlyRepository.Info(message, obj);

        public void Trace(string message, object obj = null)
            => _basePosgreSqlReadOnlyRepository.Trace(message, obj);

        public void Error(Exception exception, string message = null)
            => _basePosgreSqlReadOnlyRepository.Error(exception, message);
    }
}
