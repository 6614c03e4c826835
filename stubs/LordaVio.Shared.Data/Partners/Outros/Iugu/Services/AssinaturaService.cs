// Stand-in for the client of Iugu's API (no Iugu server here): subscriptions kept in PartnerStore; their invoices stay unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    public class AssinaturaService
    {
        private readonly string _apiKey;

        public AssinaturaService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>
        /// An active subscription of the customer to the plan until the end of the plan's interval; its first invoice, of
        /// the plan's price and the subitems, is pending.
        /// </summary>
        public ItemAssinaturaListaModels Adicionar(AssinaturaAdicionarModels model)
        {
            var cliente = IuguStore.Listar<ItemClienteModels>(_apiKey, "customers").First(x => x.Id == model.customer_id);
            var plano = IuguStore.Listar<ItemPlanoModels>(_apiKey, "plans").First(x => x.Identifier == model.plan_identifier);
            var agora = DateTime.Now;

            var assinatura = new ItemAssinaturaListaModels
            {
                Id = IuguStore.NovoId(),
                CustomerId = cliente.Id,
                CustomerName = cliente.Name,
                PlanIdentifier = plano.Identifier,
                PlanName = plano.Name,
                Active = true,
                Suspended = false,
                CreatedAt = agora,
                CycledAt = IuguStore.Data(agora),
                ExpiresAt = IuguStore.Data(plano.IntervalType == "weeks" ? agora.AddDays(7 * plano.Interval) : agora.AddMonths(plano.Interval)),
                CustomVariables = (model.custom_variables ?? new List<VariavelAssinaturaAdicionarModels>())
                    .Select(x => new VariavelItemAssinaturaListaModels { Name = x.name, Value = x.value }).ToList()
            };

            var itens = new List<ItemFaturaModels> { new ItemFaturaModels { Description = plano.Name, PriceCents = plano.Prices.First().ValueCents, Quantity = 1 } };
            itens.AddRange(model.subitems.Select(x => new ItemFaturaModels { Description = x.description, PriceCents = x.price_cents, Quantity = x.quantity }));
            assinatura.RecentInvoices = new List<ItemDetailFaturaModels> { IuguStore.NovaFatura(_apiKey, cliente, assinatura.Id, itens) };

            return IuguStore.Adicionar(_apiKey, "subscriptions", assinatura);
        }

        /// <summary>100 subscriptions from skip, of the customer and created from the date on (when given).</summary>
        public ListaAssinaturaModels Listar(string customerId = null, long skip = 0, DateTime? criadasDesde = null)
        {
            var assinaturas = IuguStore.Listar<ItemAssinaturaListaModels>(_apiKey, "subscriptions")
                .Where(x => (string.IsNullOrWhiteSpace(customerId) || x.CustomerId == customerId)
                    && (criadasDesde == null || x.CreatedAt >= criadasDesde));

            return new ListaAssinaturaModels { Items = assinaturas.Skip((int)skip).Take(IuguStore.Limite).ToList() };
        }

        public ListaFaturaModels ListarFaturas(string subscriptionId)
        {
            return new ListaFaturaModels
            {
                Items = IuguStore.Listar<ItemDetailFaturaModels>(_apiKey, "invoices").Where(x => x.SubscriptionId == subscriptionId).ToList()
            };
        }

        public void Suspender(string id)
        {
            var assinatura = IuguStore.Listar<ItemAssinaturaListaModels>(_apiKey, "subscriptions").First(x => x.Id == id);
            assinatura.Suspended = true;
            assinatura.Active = false;
        }
    }
}
