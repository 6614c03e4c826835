/*
 * Declares Atualizar, Adicionar, a Listar and two single-entity lookups over
 * LojaDatasComemorativaPostgreSql, added to the members of IBasePostgreSqlWriteReadOnlyRepository.
 * Each takes the entity as its only argument.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaDatasComemorativaRepository : IBasePostgreSqlWriteReadOnlyRepository
    {

        void Atualizar(LojaDatasComemorativaPostgreSql obj);
        /// <summary>
        /// ObterPorId and Obter have identical signatures, so only the name tells callers which
        /// lookup they get.
        /// </summary>
        LojaDatasComemorativaPostgreSql ObterPorId(LojaDatasComemorativaPostgreSql obj);
        IEnumerable<LojaDatasComemorativaPostgreSql> Listar(LojaDatasComemorativaPostgreSql obj);
     
        LojaDatasComemorativaPostgreSql Obter(LojaDatasComemorativaPostgreSql obj);

        void Adicionar(LojaDatasComemorativaPostgreSql obj);

    }
}
