/*
 * Read-only PostgreSQL repository contract, with localizer support, that lists LogClickEmailTotal
 * view models matching a LogClickEmailTotalPostgreSql filter.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogClickEmailTotalRepository : IBasePostgreSqlWriteReadOnlyRepository, IBaseLocalizersRepository
    {
        IEnumerable<LogClickEmailTotalViewModel> ListarNumeros(LogClickEmailTotalPostgreSql obj);
    }
}
