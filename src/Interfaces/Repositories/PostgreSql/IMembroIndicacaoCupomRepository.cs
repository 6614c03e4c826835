/*
 * Declares lookups, listings and Adicionar over MembroIndicacaoCupomPostgreSql, added to the
 * members of IBasePostgreSqlWriteReadOnlyRepository. Every member takes the entity as its only
 * argument.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroIndicacaoCupomRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        MembroIndicacaoCupomPostgreSql ObterPor(MembroIndicacaoCupomPostgreSql obj);
        /// <summary>
        /// ListarTodos and Listar share one signature, as do ObterPor and Obter, so callers choose
        /// within each pair only by name.
        /// </summary>
        IEnumerable<MembroIndicacaoCupomPostgreSql> ListarTodos(MembroIndicacaoCupomPostgreSql obj);
        IEnumerable<MembroIndicacaoCupomPostgreSql> Listar(MembroIndicacaoCupomPostgreSql obj);
     
        MembroIndicacaoCupomPostgreSql Obter(MembroIndicacaoCupomPostgreSql obj);

        void Adicionar(MembroIndicacaoCupomPostgreSql obj);

    }
}
