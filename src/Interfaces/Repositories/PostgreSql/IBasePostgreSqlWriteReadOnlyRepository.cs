/*
 * Declares read-only generic SQL access that maps rows to any class type. Parameters are passed as
 * an object, and Listar has a commandTimeout that defaults to 0.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<TClass> Listar<TClass>(string sql, object parametros, int commandTimeout = 0) where TClass : class;
        IEnumerable<TClass> Listar<TClass>(string sql) where TClass : class;
        TClass Obter<TClass>(string sql, object parametros) where TClass : class;
    }
}
