/*
 * Shared contract: a fixed Tipo key per implementation and an untyped Obter result.
 */
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IAssinaturaParceiroService
    {
        string Tipo { get; }

        object Obter(LojaDadosFinanceiroViewModel viewModel);
    }
}
