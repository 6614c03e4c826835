// Stand-in for the client of Iugu's API (no Iugu server here): adds and lists the plans kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    public class PlanoService
    {
        private readonly string _apiKey;

        public PlanoService(string apiKey)
        {
            _apiKey = apiKey;
        }

        public ItemPlanoModels Adicionar(PlanoResponseModels plano)
        {
            return IuguStore.Adicionar(_apiKey, "plans", new ItemPlanoModels
            {
                Id = IuguStore.NovoId(),
                Identifier = plano.identifier,
                Name = plano.name,
                IntervalType = plano.interval_type,
                Interval = plano.interval,
                MaxCycles = plano.max_cycles,
                BillingDays = plano.billing_days,
                Prices = new List<PrecoPlanoModels> { new PrecoPlanoModels { ValueCents = plano.value_cents } }
            });
        }

        /// <summary>The plan with the identifier; null when there is none.</summary>
        public ItemPlanoModels Obter(string identifier)
        {
            return Planos().FirstOrDefault(x => x.Identifier == identifier);
        }

        /// <summary>100 plans from the start.</summary>
        public ListaPlanoModels Obter(int start)
        {
            return new ListaPlanoModels { Items = Planos().Skip(start).Take(IuguStore.Limite).ToList() };
        }

        private List<ItemPlanoModels> Planos()
        {
            return IuguStore.Listar<ItemPlanoModels>(_apiKey, "plans");
        }
    }
}
