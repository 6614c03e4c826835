/*
 * Extends IBasePostgreSqlRepository closed over LogAniversariante. It adds a Listar taking limit
 * and offset ints, a Listar taking an entity, a Remover, and an int-returning
 * AdicionarOuAtualizar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogAniversarianteRepository : IBasePostgreSqlRepository<LogAniversariante>
    {
        /// <summary>
        /// limit comes before offset, and both are int, so a call with them swapped still compiles.
        /// </summary>
        IEnumerable<LogAniversariante> Listar(int limit, int offset);
        IEnumerable<LogAniversariante> Listar(LogAniversariante logAniversarianteRequest);
        void Remover(LogAniversariante logAniversarianteRequest);
        int AdicionarOuAtualizar(LogAniversariante logAniversarianteRequest);
    }
}
