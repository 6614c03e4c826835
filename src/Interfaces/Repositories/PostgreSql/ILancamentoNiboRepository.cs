/*
 * Read-only PostgreSQL repository contract, with localizer support, for LancamentoNibo records: it
 * lists and gets records matching an entity used as filter, and adds one, returning the added
 * entity.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILancamentoNiboRepository : IBasePostgreSqlWriteReadOnlyRepository, IBaseLocalizersRepository
    {
        IEnumerable<LancamentoNiboPostgreSql> Listar(LancamentoNiboPostgreSql obj);
        LancamentoNiboPostgreSql Obter(LancamentoNiboPostgreSql obj);
        LancamentoNiboPostgreSql Adicionar(LancamentoNiboPostgreSql obj);
    }
}
