// Stand-in for the client of Iugu's API (no Iugu server here): subscriptions, as PartnerStore keeps them (kind "subscriptions").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Models
{
    /// <summary>The subscription to add: a customer, a plan, variables and extra items (a negative price is a discount).</summary>
    public class AssinaturaAdicionarModels
    {
        public AssinaturaAdicionarModels()
        {
            subitems = new List<SubitemAssinaturaAdicionarModels>();
        }

        public string customer_id { get; set; }
        public string plan_identifier { get; set; }
        public List<VariavelAssinaturaAdicionarModels> custom_variables { get; set; }
        public List<SubitemAssinaturaAdicionarModels> subitems { get; set; }
    }

    public class VariavelAssinaturaAdicionarModels
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class SubitemAssinaturaAdicionarModels
    {
        public string description { get; set; }
        public int price_cents { get; set; }
        public bool recurrent { get; set; }
        public int quantity { get; set; }
    }

    /// <summary>A subscription as kept; dates are "yyyy-MM-dd"; its invoices stay pending until a test marks them paid.</summary>
    public class ItemAssinaturaListaModels
    {
        public string Id { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string PlanIdentifier { get; set; }
        public string PlanName { get; set; }
        public bool Active { get; set; }
        public bool Suspended { get; set; }
        public DateTime CreatedAt { get; set; }
        public string CycledAt { get; set; }
        public string ExpiresAt { get; set; }
        public List<VariavelItemAssinaturaListaModels> CustomVariables { get; set; }
        public List<ItemDetailFaturaModels> RecentInvoices { get; set; }
    }

    public class VariavelItemAssinaturaListaModels
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ListaAssinaturaModels
    {
        public List<ItemAssinaturaListaModels> Items { get; set; }
    }
}
