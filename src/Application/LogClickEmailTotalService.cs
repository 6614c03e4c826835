/*
 * Lists e-mail click totals per type by setting the column list on the caller's filter object and
 * passing that object to the repository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogClickEmailTotalService : BaseService, ILogClickEmailTotalService
    {
        private readonly ILogClickEmailTotalRepository _logClickEmailTotalRepository;

        public LogClickEmailTotalService(ILogClickEmailTotalRepository logClickEmailTotalRepository)
        {
            _logClickEmailTotalRepository = logClickEmailTotalRepository;
        }

        public IEnumerable<LogClickEmailTotalViewModel> ListarNumeros(LogClickEmailTotalPostgreSql obj)
        {
            // Overwrites any Campos the caller supplied and mutates the caller's object in place,
            // so the repository is always asked for the tipo and total columns that match
            // LogClickEmailTotalViewModel.
            obj.Campos = "tipo, total";
            return _logClickEmailTotalRepository.ListarNumeros(obj);
        }
    }
}
