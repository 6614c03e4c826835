/*
 * Contract with one paged listing of LojasFilaPostgreSql by offset, with limit defaulting to 1000.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojasFilaService
    {
        IEnumerable<LojasFilaPostgreSql> Listar(int offset, int limit = 1000);
    }
}
