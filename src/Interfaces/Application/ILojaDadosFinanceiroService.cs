/*
 * Contract for a store's financial data: suspension, single lookup and add, all taking a
 * LojaDadosFinanceiroViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaDadosFinanceiroService
    {
        void Suspender(LojaDadosFinanceiroViewModel model);
        LojaDadosFinanceiroPostgreSql Obter(LojaDadosFinanceiroViewModel obj);
        /// <summary>
        /// Returns a string, unlike the void Adicionar members in the other contracts.
        /// </summary>
        string Adicionar(LojaDadosFinanceiroViewModel obj);
    }
}
