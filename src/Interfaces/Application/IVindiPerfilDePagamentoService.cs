/*
 * Payment-profile operations on the Vindi partner. Obter returns the partner's payment-method
 * detail model, while Listar returns view models, and AdicionarOuAtualizar writes a profile.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    using System.Collections.Generic;

    public interface IVindiPerfilDePagamentoService : IBaseAppService
    {
        PaymentMethodPerfilDePagamentoDetalheVindiModel Obter(FiltroPerfilDePagamentoViewModel filtro);
        IEnumerable<PerfilDePagamentoVindiViewModel> Listar(FiltroPerfilDePagamentoViewModel filtro);
        void AdicionarOuAtualizar(PerfilDePagamentoAddVindiViewModel model);
    }
}
