/*
 * Application service contract that lists LogClickEmailTotal view models matching a
 * LogClickEmailTotalPostgreSql filter object, extending the localizer-aware base service.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogClickEmailTotalService : IBaseAppService
    {
        IEnumerable<LogClickEmailTotalViewModel> ListarNumeros(LogClickEmailTotalPostgreSql obj);
    }
}
