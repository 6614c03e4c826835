/*
 * Contract for StoreSqlite rows: add, update and fetch one by a string id, with no listing call.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface IStoreSqliteRepository
    {
        void Add(StoreSqlite storeSqliteRequest);
        void Update(StoreSqlite storeSqliteRequest);
        StoreSqlite Get(string id);
    }
}
