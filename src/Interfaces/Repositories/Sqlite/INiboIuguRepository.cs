/*
 * Same shape as ILancamentoNiboRepository for NiboIuguSqlite rows, with lookups by idIugu or chave
 * and full listing. Add here returns nothing.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface INiboIuguRepository
    {
        NiboIuguSqlite GetBy(string idIugu);
        void Add(NiboIuguSqlite niboIuguSqlite);
        void Update(NiboIuguSqlite niboIuguSqlite);
        NiboIuguSqlite Get(string chave);
        IEnumerable<NiboIuguSqlite> Get();
    }
}
