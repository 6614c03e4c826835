/*
 * Wraps Vindi plan operations: create, update, list and detail. It also answers whether an id
 * belongs to particular plan or product groups, which are configured as comma-separated lists in
 * environment variables. Creation goes through Preencher to build PlanAdd, while Atualizar passes
 * the Vindi model straight through.
 */
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels.Vindi;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiPlanoService : BaseService, IVindiPlanoService
    {
        private readonly PlanoVindiService _planoVindiService;

        public VindiPlanoService(PlanoVindiService planoVindiService)
        {
            _planoVindiService = planoVindiService;
        }

        public void Adicionar(PlanoAddVindiViewModel model)
        {
            model.Preencher(model);
            _planoVindiService.Adicionar(model.PlanAdd);
        }

        /// <summary>
        /// Sends the given Vindi plan model as is, with no view-model conversion.
        /// </summary>
        public void Atualizar(PlanPlanoVindiModel model)
        {
            _planoVindiService.Atualizar(model);
        }

        public PlanoVindiModel Listar(FiltroPlanoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroPlanoVindiModel filtroModel);

            return _planoVindiService.Listar(filtroModel);
        }

        public PlanoDetalheVindiModel Obter(FiltroPlanoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroPlanoVindiModel filtroModel);

            return _planoVindiService.Obter(filtroModel);
        }

        /// <summary>
        /// Reads the list of ids from FM-plan_gira_lead, splits it on commas and compares each
        /// entry exactly, without trimming. For example, "10,20" matches "20", but "10, 20" does
        /// not.
        /// </summary>
        public bool IsGiraLeadPlan(string id)
        {
            return System.Environment.GetEnvironmentVariable("FM-plan_gira_lead").Split(',').Any(x => x == id);
        }

        /// <summary>
        /// Same comma-list check against FM-ploduct_gira_lead.
        /// </summary>
        public bool IsGiraLeadProduct(string id)
        {
            return System.Environment.GetEnvironmentVariable("FM-ploduct_gira_lead").Split(',').Any(x => x == id);
        }
        
        /// <summary>
        /// Same comma-list check against FM-ploduct_bufunfa_extra.
        /// </summary>
        public bool IsBufunfaProduct(string id)
        {
            return System.Environment.GetEnvironmentVariable("FM-ploduct_bufunfa_extra").Split(',').Any(x => x == id);
        }
	
	    /// <summary>
	    /// Same comma-list check against FM-plan_bufunfa_extra.
	    /// </summary>
	    public bool IsBufunfaPlan(string id)
        {
            return System.Environment.GetEnvironmentVariable("FM-plan_bufunfa_extra").Split(',').Any(x => x == id);
        }
    }
}
