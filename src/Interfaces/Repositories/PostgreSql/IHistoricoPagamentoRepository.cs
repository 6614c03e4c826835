/*
 * Declares members over HistoricoPagamentoPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. Each member takes one entity as its only argument and
 * returns nothing, one entity or a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IHistoricoPagamentoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {

        void Atualizar(HistoricoPagamentoPostgreSql obj);
        /// <summary>
        /// ListarPor and Listar have identical signatures, so callers choose between them only by
        /// name.
        /// </summary>
        IEnumerable<HistoricoPagamentoPostgreSql> ListarPor(HistoricoPagamentoPostgreSql obj);
        IEnumerable<HistoricoPagamentoPostgreSql> Listar(HistoricoPagamentoPostgreSql obj);
     
        HistoricoPagamentoPostgreSql Obter(HistoricoPagamentoPostgreSql obj);

        void Adicionar(HistoricoPagamentoPostgreSql obj);

    }
}
