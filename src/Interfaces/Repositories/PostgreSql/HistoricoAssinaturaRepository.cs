/*
 * Repository contract for the HistoricoAssinatura table. Rows are added, fetched or listed as
 * HistoricoAssinatura entities, while the invoice and total queries return
 * HistoricoAssinaturaViewModel projections.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.ViewModels;
    using System.Collections.Generic;

    #region Tabela HistoricoAssinatura

    /// <summary>
    /// Interface do Repositorio para a Tabela HistoricoAssinatura
    /// </summary>
    public interface IHistoricoAssinaturaRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(HistoricoAssinatura historicoAssinatura);

        HistoricoAssinatura Obter(HistoricoAssinatura historicoAssinatura);

        IEnumerable<HistoricoAssinatura> Listar(HistoricoAssinatura historicoAssinatura);

        /// <summary>
        /// Returns a sequence of view models rather than entities and takes a HistoricoAssinatura
        /// as its input.
        /// </summary>
        IEnumerable<HistoricoAssinaturaViewModel> ObterFaturas(HistoricoAssinatura historicoAssinatura);

        /// <summary>
        /// Returns a single view model, unlike ObterFaturas, which returns a sequence.
        /// </summary>
        HistoricoAssinaturaViewModel ObterTotal(HistoricoAssinatura historicoAssinatura);
    }

    #endregion Tabela HistoricoAssinatura
}
