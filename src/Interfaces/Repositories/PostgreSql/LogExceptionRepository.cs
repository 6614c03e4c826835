/*
 * Repository contract for the LogException table that only appends and lists entries, with each
 * call taking a LogException object as input, over the base PostgreSQL repository.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    #region Tabela LogException

    /// <summary>
    /// Interface do Repositorio para a Tabela LogException
    /// </summary>
    public interface ILogExceptionRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(LogException obj);

        IEnumerable<LogException> Listar(LogException obj);
    }

    #endregion Tabela LogException
}
