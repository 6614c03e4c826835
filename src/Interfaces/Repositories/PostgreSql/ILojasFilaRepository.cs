/*
 * Declares one paged read of LojasFilaPostgreSql items and extends no base interface.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojasFilaRepository 
    {
        /// <summary>
        /// offset comes first. Leaving out limit passes 1000, a default compiled into each call
        /// site.
        /// </summary>
        IEnumerable<LojasFilaPostgreSql> Listar(int offset,int limit = 1000);
    }
}
