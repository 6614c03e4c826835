/*
 * Repository contract for the Menu table shaped like the Enum one, which adds, fetches one or
 * lists MenuPostgreSql rows, each call taking a MenuPostgreSql request.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    #region Tabela Menu

    /// <summary>
    /// Interface do Repositorio para a Tabela Menu
    /// </summary>
    public interface IMenuRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(MenuPostgreSql request);

        MenuPostgreSql Obter(MenuPostgreSql request);

        IEnumerable<MenuPostgreSql> Listar(MenuPostgreSql request);
    }

    #endregion Tabela Menu
}
