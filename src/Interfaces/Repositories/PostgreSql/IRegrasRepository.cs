/*
 * Contract for RegrasPostgreSql rules, offering insert, single lookup and listing by sample
 * entity.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IRegrasRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        void Adicionar(RegrasPostgreSql regrasPostgreSql);
        RegrasPostgreSql Obter(RegrasPostgreSql obj);
        IEnumerable<RegrasPostgreSql> Listar(RegrasPostgreSql obj);
    }
}
