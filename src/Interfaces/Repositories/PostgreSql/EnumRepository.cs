/*
 * Repository contract for the Enum table that adds, fetches one or lists EnumPostgreSql rows, each
 * call taking an EnumPostgreSql request, on top of the base PostgreSQL repository.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    #region Tabela Enum

    /// <summary>
    /// Interface do Repositorio para a Tabela Enum
    /// </summary>
    public interface IEnumRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(EnumPostgreSql request);

        EnumPostgreSql Obter(EnumPostgreSql request);

        IEnumerable<EnumPostgreSql> Listar(EnumPostgreSql request);
    }

    #endregion Tabela Enum
}
