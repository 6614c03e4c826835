/*
 * Hands exception-log entries to the repository. Each entry gets PreencherCampos called before it
 * is added, while listing passes the filter object straight through without that step.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogExceptionService : BaseService, ILogExceptionService
    {
        private readonly ILogExceptionRepository _logExceptionRepository;

        public LogExceptionService(ILogExceptionRepository logExceptionRepository)
        {
            _logExceptionRepository = logExceptionRepository;
        }

        public void Adicionar(LogException obj)
        {
            // PreencherCampos runs before the repository call so the stored entry includes
            // whatever it sets; calling it after Adicionar would store the entry without those
            // values.
            obj.PreencherCampos();

            _logExceptionRepository.Adicionar(obj);
        }

        public IEnumerable<LogException> Listar(LogException obj)
        {
            return _logExceptionRepository.Listar(obj);
        }
    }
}
