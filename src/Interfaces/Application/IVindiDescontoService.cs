/*
 * Discount operations on the Vindi partner: fetch a discount with a filter, and add one from a
 * view model.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    public interface IVindiDescontoService : IBaseAppService
    {
        DescontoVindiModel Obter(FiltroDescontoViewModel filtro);
        void Adicionar(DescontoAddVindiViewModel model);
    }
}
