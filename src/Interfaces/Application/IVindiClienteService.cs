/*
 * Customer operations on the Vindi partner: fetch one customer's detail, list customers with a
 * filter, and add or update a customer from a view model.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    public interface IVindiClienteService : IBaseAppService
    {
        ClienteDetalheVindiModel Obter(FiltroClienteViewModel filtro);
        ClienteVindiModel Listar(FiltroClienteViewModel filtro);
        void AdicionarOuAtualizar(ClienteAddVindiViewModel model);
    }
}
