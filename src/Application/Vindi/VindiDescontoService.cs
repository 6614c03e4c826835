/*
 * Creates and queries Vindi discounts. Adicionar builds the DescontoAdd payload with Preencher
 * before sending it. Obter converts the view filter to a Vindi filter and returns the result as
 * received.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels.Vindi;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiDescontoService : BaseService, IVindiDescontoService
    {
        private readonly DescontoVindiService _descontoVindiService;

        public VindiDescontoService(DescontoVindiService descontoVindiService)
        {
            _descontoVindiService = descontoVindiService;
        }

        public void Adicionar(DescontoAddVindiViewModel model)
        {
            model.Preencher(model);

            _descontoVindiService.Adicionar(model.DescontoAdd);
        }

        public DescontoVindiModel Obter(FiltroDescontoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroDescontoVindiModel filtroModel);

            return _descontoVindiService.Obter(filtroModel);
        }
    }
}
