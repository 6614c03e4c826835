/*
 * Plan and product operations on the Vindi partner. There are four id predicates, plus get, list,
 * add and update. Atualizar takes the partner-side PlanPlanoVindiModel, whereas Adicionar takes a
 * view model.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    public interface IVindiPlanoService : IBaseAppService
    {
        bool IsBufunfaPlan(string id);
        bool IsBufunfaProduct(string id);
        bool IsGiraLeadProduct(string id);
        bool IsGiraLeadPlan(string id);
        PlanoDetalheVindiModel Obter(FiltroPlanoViewModel filtro);
        PlanoVindiModel Listar(FiltroPlanoViewModel filtro);
        void Adicionar(PlanoAddVindiViewModel model);
        void Atualizar(PlanPlanoVindiModel model);
    }
}
