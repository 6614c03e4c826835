/*
 * Contract for MembroNosEncontrouSqlite rows with only full listing, add and update; it has no
 * lookup by key and no delete.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface IMembroNosEncontrouRepository
    {
        IEnumerable<MembroNosEncontrouSqlite> ListarTodos();
        void Add(MembroNosEncontrouSqlite obj);
        void Update(MembroNosEncontrouSqlite obj);
    }
}
