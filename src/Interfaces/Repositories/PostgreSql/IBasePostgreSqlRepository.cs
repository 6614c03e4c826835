/*
 * Declares a generic repository for BasePostgreSql subtypes where callers pass raw SQL and named
 * parameters. Each member has an optional report flag that defaults to false.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IBasePostgreSqlRepository<TClass> where TClass : BasePostgreSql
    {
        /// <summary>
        /// Adicionar returns an int, unlike the void update and delete members.
        /// </summary>
        int Adicionar(string sql, IDictionary<string, object> parametros, bool report = false);
        void Atualizar(string sql, IDictionary<string, object> parametros, bool report = false);
        void Deletar(string sql, IDictionary<string, object> parametros, bool report = false);
        IEnumerable<TClass> Listar(string sql, IDictionary<string, object> parametros, bool report = false);
        IEnumerable<TClass> Listar(string sql, bool report = false);
        /// <summary>
        /// ListarPor returns an untyped object, so the shape of the result depends on the caller's
        /// SQL.
        /// </summary>
        object ListarPor(string sql, IDictionary<string, object> parametros, bool report = false);
        TClass Obter(string sql, IDictionary<string, object> parametros, bool report = false);
    }
}
