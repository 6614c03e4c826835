using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Filtros;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares gamification storage over GamificacaoPostgreSql. It has entity-based lookups and
    /// writes, including Aprovar and Pontuar, and filter-based listing, reporting and totals
    /// through GamificacaoFiltro.
    /// </summary>
    public interface IGamificacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        /// <summary>
        /// ObterPorId, ObterPor and Obter all take the same entity type, so the fields each one
        /// reads are left to the implementation.
        /// </summary>
        GamificacaoPostgreSql ObterPorId(GamificacaoPostgreSql obj);

        void Aprovar(GamificacaoPostgreSql obj);

        GamificacaoPostgreSql ObterPor(GamificacaoPostgreSql obj);
        IEnumerable<GamificacaoPostgreSql> ListarParaPontuar(GamificacaoPostgreSql obj);
        IEnumerable<GamificacaoPostgreSql> Listar(GamificacaoPostgreSql obj);
        /// <summary>
        /// Three members take a GamificacaoFiltro: ListarParaRelatorio, ListarPor and
        /// ObterTotalPor, the last returning a single entity.
        /// </summary>
        IEnumerable<GamificacaoPostgreSql> ListarParaRelatorio(GamificacaoFiltro obj);
        GamificacaoPostgreSql Obter(GamificacaoPostgreSql obj);
        void Adicionar(GamificacaoPostgreSql obj);
        void Pontuar(GamificacaoPostgreSql obj);
        IEnumerable<GamificacaoPostgreSql> ListarPor(GamificacaoFiltro obj);
        GamificacaoPostgreSql ObterTotalPor(GamificacaoFiltro obj);
    }
}
