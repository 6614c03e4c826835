// Stand-in for the client of Iugu's API (no Iugu server here): plans, as PartnerStore keeps them (kind "plans").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Models
{
    /// <summary>The plan to add.</summary>
    public class PlanoResponseModels
    {
        public string identifier { get; set; }
        public string name { get; set; }
        public string interval_type { get; set; }
        public int interval { get; set; }
        public int value_cents { get; set; }
        public int max_cycles { get; set; }
        public int billing_days { get; set; }
    }

    /// <summary>A plan as kept; IntervalType is "months" or "weeks".</summary>
    public class ItemPlanoModels
    {
        public string Id { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string IntervalType { get; set; }
        public int Interval { get; set; }
        public int MaxCycles { get; set; }
        public int BillingDays { get; set; }
        public List<PrecoPlanoModels> Prices { get; set; }
    }

    public class PrecoPlanoModels
    {
        public int ValueCents { get; set; }
    }

    public class ListaPlanoModels
    {
        public List<ItemPlanoModels> Items { get; set; }
    }
}
