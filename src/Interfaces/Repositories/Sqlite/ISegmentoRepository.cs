/*
 * Contract for SegmentoSqlite rows limited to listing all, adding and updating, with no single-row
 * lookup.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface ISegmentoRepository
    {
        IEnumerable<SegmentoSqlite> ListarTodos();
        void Add(SegmentoSqlite obj);
        void Update(SegmentoSqlite obj);
    }
}
