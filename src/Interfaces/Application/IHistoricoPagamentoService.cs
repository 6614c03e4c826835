/*
 * Contract for payment history entries stored as HistoricoPagamentoPostgreSql. It covers
 * suspension, two listings, a single lookup and a reconciliation step.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IHistoricoPagamentoService
    {
        /// <summary>
        /// Suspender takes the stored entity directly, while every other member takes a
        /// HistoricoPagamentoViewModel.
        /// </summary>
        void Suspender(HistoricoPagamentoPostgreSql obj);
        IEnumerable<HistoricoPagamentoPostgreSql> ListarPor(HistoricoPagamentoViewModel obj);
        IEnumerable<HistoricoPagamentoPostgreSql> Listar(HistoricoPagamentoViewModel obj);
        HistoricoPagamentoPostgreSql Obter(HistoricoPagamentoViewModel obj);
        void Conciliar(HistoricoPagamentoViewModel obj);
    }
}
