/*
 * Extends IBasePostgreSqlRepository closed over LogAnaliseSemanal. It adds three Listar overloads
 * told apart by parameter list, a Remover, and an AdicionarOuAtualizar that returns an int.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogAnaliseSemanalRepository : IBasePostgreSqlRepository<LogAnaliseSemanal>
    {
        IEnumerable<LogAnaliseSemanal> Listar(int limit, int offset);
        /// <summary>
        /// A bool followed by three ints selects this overload. limit comes before offset, and both
        /// are int, so a call with them swapped still compiles.
        /// </summary>
        IEnumerable<LogAnaliseSemanal> Listar(bool enviado, int tipo, int limit, int offset);
        IEnumerable<LogAnaliseSemanal> Listar(LogAnaliseSemanal logAnaliseSemanalRequest);
        void Remover(LogAnaliseSemanal request);
        int AdicionarOuAtualizar(LogAnaliseSemanal request);
    }
}
