/*
 * Declares one Listar, added to the members of IBasePostgreSqlWriteReadOnlyRepository. It takes a
 * LogTransacaoViewModel rather than an entity and returns LogTransacaoPostgreSql items.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogTransacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<LogTransacaoPostgreSql> Listar(LogTransacaoViewModel request);
    }
}
