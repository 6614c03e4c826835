/*
 * Extends IBasePostgreSqlRepository closed over LogClienteParceiro. It adds a Listar taking limit
 * and offset, a Listar taking an entity, a Remover, and an int-returning AdicionarOuAtualizar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogClienteParceiroRepository : IBasePostgreSqlRepository<LogClienteParceiro>
    {
        /// <summary>
        /// limit comes before offset, and both are int, so the compiler does not catch a swapped
        /// pair.
        /// </summary>
        IEnumerable<LogClienteParceiro> Listar(int limit, int offset);
        IEnumerable<LogClienteParceiro> Listar(LogClienteParceiro logClienteParceiroRequest);
        void Remover(LogClienteParceiro request);
        int AdicionarOuAtualizar(LogClienteParceiro request);
    }
}
