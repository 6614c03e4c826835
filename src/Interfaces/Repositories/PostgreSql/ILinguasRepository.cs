/*
 * Declares three members over LinguasPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository: a sequence-returning Listar, a single-entity Obter, and
 * an Adicionar that returns nothing. Each takes the entity as input.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILinguasRepository : IBasePostgreSqlWriteReadOnlyRepository
    {

        IEnumerable<LinguasPostgreSql> Listar(LinguasPostgreSql linguasPostgreSql);
     
        LinguasPostgreSql Obter(LinguasPostgreSql linguasPostgreSql);
        void Adicionar(LinguasPostgreSql linguasPostgreSql);

    }
}
