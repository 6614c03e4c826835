/*
 * Repository contract for the LogAcesso table limited to inserting and listing entries, with no
 * single-row Obter like the one in the Enum and Menu repositories.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    #region Tabela LogAcesso

    /// <summary>
    /// Interface do Repositorio para a Tabela LogAcesso
    /// </summary>
    public interface ILogAcessoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(LogAcesso request);

        IEnumerable<LogAcesso> Listar(LogAcesso request);
    }

    #endregion Tabela LogAcesso
}
