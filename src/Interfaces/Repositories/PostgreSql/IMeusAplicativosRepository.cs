/*
 * Repository contract for MeusAplicativosPostgreSql rows, with single and batch inserts plus
 * lookups that take a sample entity as their query input.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMeusAplicativosRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        void AdicionarOld(MeusAplicativosPostgreSql obj);
        /// <summary>
        /// Adicionar is overloaded for a sequence or a single entity, and the argument's type picks
        /// the overload. AdicionarOld is a separate single-entity insert.
        /// </summary>
        void Adicionar(IEnumerable<MeusAplicativosPostgreSql> objs);
        IEnumerable<MeusAplicativosPostgreSql> Listar(MeusAplicativosPostgreSql obj);
        MeusAplicativosPostgreSql Obter(MeusAplicativosPostgreSql obj);
        void Adicionar(MeusAplicativosPostgreSql obj);
    }
}
