/*
 * Contract for a local store of LancamentoNiboSqlite rows that are looked up by an idIugu string
 * or a chave string, or listed whole. Add returns the row; Update does not.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface ILancamentoNiboRepository
    {
        LancamentoNiboSqlite GetBy(string idIugu);
        LancamentoNiboSqlite Add(LancamentoNiboSqlite niboIuguSqlite);
        void Update(LancamentoNiboSqlite niboIuguSqlite);
        LancamentoNiboSqlite Get(string chave);
        IEnumerable<LancamentoNiboSqlite> Get();
    }
}
