/*
 * Generic SQL Server base contract in which callers pass raw SQL text and a name-to-value
 * parameter dictionary. TClass must derive from BaseSqlServer.
 */
using LordaVio.Shared.Domain.Entities;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IBaseSqlRepository<TClass> where TClass : BaseSqlServer
    {
        /// <summary>
        /// Returns an int, unlike Atualizar and Deletar, which return nothing.
        /// </summary>
        int Adicionar(string sql, IDictionary<string, object> parametros);
        void Atualizar(string sql, IDictionary<string, object> parametros);
        void Deletar(string sql, IDictionary<string, object> parametros);
        IEnumerable<TClass> Listar(string sql, IDictionary<string, object> parametros);
        IEnumerable<TClass> Listar(string sql);
        /// <summary>
        /// Returns object, so callers must cast the result.
        /// </summary>
        object ListarPor(string sql, IDictionary<string, object> parametros);
        TClass Obter(string sql, IDictionary<string, object> parametros);
    }
}
