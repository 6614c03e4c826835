/*
 * Declares Adicionar, Obter and Listar over LojaNivelPostgreSql, added to the members of
 * IBasePostgreSqlWriteReadOnlyRepository. Each takes the entity as its argument, and only Listar
 * returns a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaNivelRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(LojaNivelPostgreSql obj);
        LojaNivelPostgreSql Obter(LojaNivelPostgreSql obj);
        IEnumerable<LojaNivelPostgreSql> Listar(LojaNivelPostgreSql obj);

    }
}
