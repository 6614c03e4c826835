// Stand-in for the client of Vindi's API (no Vindi server here): adds, updates and lists the plans kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class PlanoVindiService
    {
        private readonly string _apiKey;

        public PlanoVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>Keeps the plan; each of its items takes the product it names.</summary>
        public void Adicionar(PlanoAddVindiModel model)
        {
            VindiStore.Adicionar(_apiKey, "plans", new PlanPlanoVindiModel
            {
                Id = PartnerStore.NextId(),
                Code = model.Code,
                Name = model.Name,
                Description = model.Description,
                Interval = model.Interval,
                IntervalCount = model.IntervalCount,
                BillingTriggerDay = model.BillingTriggerDay,
                BillingTriggerType = model.BillingTriggerType,
                BillingCycles = model.BillingCycles,
                Installments = model.Installments,
                InvoiceSplit = model.InvoiceSplit,
                Status = model.Status,
                Metadata = model.Metadata,
                PlanItems = model.PlanItems.Select(x => new PlanItemPlanPlanoVindiModel
                {
                    Id = PartnerStore.NextId(),
                    Cycles = x.Cycles,
                    Product = VindiStore.Produto(_apiKey, x.ProductId)
                }).ToList()
            });
        }

        /// <summary>The plan with the model's id becomes the model.</summary>
        public void Atualizar(PlanPlanoVindiModel model)
        {
            if (!PartnerStore.Remove<PlanPlanoVindiModel>(VindiStore.Platform, _apiKey, "plans", x => x.Id == model.Id))
            {
                throw new InvalidOperationException($"Vindi: no plan {model.Id}.");
            }
            VindiStore.Adicionar(_apiKey, "plans", model);
        }

        public PlanoVindiModel Listar(FiltroPlanoVindiModel filtro)
        {
            return new PlanoVindiModel { Plans = VindiStore.Filtrar(Planos(), filtro, x => x.Id, x => x.Code) };
        }

        public PlanoDetalheVindiModel Obter(FiltroPlanoVindiModel filtro)
        {
            return new PlanoDetalheVindiModel { Plan = Planos().FirstOrDefault(x => x.Id == filtro.Id) };
        }

        private List<PlanPlanoVindiModel> Planos()
        {
            return VindiStore.Listar<PlanPlanoVindiModel>(_apiKey, "plans");
        }
    }
}
