/*
 * Resolves and validates the partner plan requested by the view model. A regular plan id must
 * exist at the partner and must not come with a custom value. The id "enterprise", compared after
 * ToUpperCase, requires a positive PlanValue and goes to ObterOuCriarPlano, which reuses a monthly
 * plan priced at that value or creates one. The plan returned must have an identifier.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Assinatura
{
    public class PlanoService : IAssinaturaParceiroService
    {
        private readonly Data.Partners.Outros.Iugu.Services.PlanoService _planoService;

        public PlanoService(Data.Partners.Outros.Iugu.Services.PlanoService planoService)
        {
            _planoService = planoService;
        }

        public string Tipo { get => "plano"; }

        public object Obter(LojaDadosFinanceiroViewModel viewModel)
        {
            // Looked up even for enterprise, where a null result is allowed until
            // ObterOuCriarPlano replaces it.
            ItemPlanoModels plano = Obter(viewModel.PlanId);

            if (plano == null && !IsEnterprise(viewModel.PlanId))
            {
                throw new Exception("Nenhum plano encontrado.");
            }

            if (IsEnterprise(viewModel.PlanId) && viewModel.PlanValue <= 0)
            {
                throw new Exception("Informe o valor do plano.");
            }

            if (!IsEnterprise(viewModel.PlanId) && viewModel.PlanValue > 0)
            {
                throw new Exception("O valor do plano customizado é apenas para empresas enterprise.");
            }

            if (IsEnterprise(viewModel.PlanId))
            {
                plano = ObterOuCriarPlano(viewModel);
            }

            if (plano == null || string.IsNullOrWhiteSpace(plano.Identifier))
            {
                throw new Exception("Nenhum plano encontrado.");
            }

            return plano;
        }

        private ItemPlanoModels Obter(string planoId)
        {
            return _planoService.Obter(planoId);
        }

        /// <summary>
        /// Loads every plan 100 at a time, then looks for a monthly plan (Interval 1) whose price
        /// in cents equals PlanValue with its separators removed; for example, 1500.00 gives
        /// 150000. A failed parse leaves the value at 0.
        /// </summary>
        private ItemPlanoModels ObterOuCriarPlano(LojaDadosFinanceiroViewModel viewModel)
        {
            int valorPlano;

            var result = new ItemPlanoModels();

            var registros = new List<ItemPlanoModels>(0);

            int skip = 0;

            while (true)
            {
                var model = _planoService.Obter(skip);

                if (!model.Items.Any())
                {
                    break;
                }

                registros.AddRange(model.Items);

                skip += 100;
            }

            int.TryParse(viewModel.PlanValue.ToString().Replace(",", "").Replace(".", ""), out valorPlano);

            result = registros.FirstOrDefault(x => x.Interval == 1 && x.Prices.Any(y => y.ValueCents == valorPlano));

            if (result == null)
            {
                // The identifier is "ENT" plus the first segment of one GUID and the second
                // segment of another, uppercased before it is sent.
                var identificador = "ENT" + Guid.NewGuid().ToString().Split('-')[0] + Guid.NewGuid().ToString().Split('-')[1];

                // New plans bill monthly with no cycle limit and billing_days 5, and their name
                // shows the value formatted with N2.
                result = _planoService.Adicionar(new PlanoResponseModels
                {
                    interval_type = "months",
                    interval = 1,
                    value_cents = valorPlano,
                    max_cycles = 0,
                    billing_days = 5,
                    identifier = identificador.ToUpperCase(),
                    name = ("Enterprise customizado - (R$ " + viewModel.PlanValue.ToString("N2") + ")").ToUpperCase()
                });
            }

            return result;
        }

        private bool IsEnterprise(string planoId)
        {
            return planoId.ToUpperCase() == "ENTERPRISE";
        }
    }
}
