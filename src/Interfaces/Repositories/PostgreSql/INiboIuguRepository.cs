/*
 * Read-only PostgreSQL repository contract, with localizer support, for NiboIugu records: ObterPor
 * and Obter each return one record, Listar returns many, and Adicionar returns nothing.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface INiboIuguRepository : IBasePostgreSqlWriteReadOnlyRepository, IBaseLocalizersRepository
    {
        NiboIuguPostgreSql ObterPor(NiboIuguPostgreSql obj);
        IEnumerable<NiboIuguPostgreSql> Listar(NiboIuguPostgreSql obj);
        NiboIuguPostgreSql Obter(NiboIuguPostgreSql obj);
        void Adicionar(NiboIuguPostgreSql obj);
    }
}
