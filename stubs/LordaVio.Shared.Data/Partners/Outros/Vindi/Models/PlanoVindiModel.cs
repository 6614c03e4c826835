// Stand-in for the client of Vindi's API (no Vindi server here): plans, as PartnerStore keeps them (kind "plans").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The plan to add; its items name products already added.</summary>
    public class PlanoAddVindiModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Interval { get; set; }
        public int IntervalCount { get; set; }
        public int? BillingTriggerDay { get; set; }
        public string BillingTriggerType { get; set; }
        public int? BillingCycles { get; set; }
        public int Installments { get; set; }
        public bool InvoiceSplit { get; set; }
        public string Status { get; set; }
        public string Metadata { get; set; }
        public List<PlanItemPlanoAddVindiModel> PlanItems { get; set; }
    }

    public class PlanItemPlanoAddVindiModel
    {
        public long ProductId { get; set; }
        public int? Cycles { get; set; }
    }

    /// <summary>A plan as kept, with its id and its items' products.</summary>
    public class PlanPlanoVindiModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Interval { get; set; }
        public int IntervalCount { get; set; }
        public int? BillingTriggerDay { get; set; }
        public string BillingTriggerType { get; set; }
        public int? BillingCycles { get; set; }
        public int Installments { get; set; }
        public bool InvoiceSplit { get; set; }
        public string Status { get; set; }
        public string Metadata { get; set; }
        public List<PlanItemPlanPlanoVindiModel> PlanItems { get; set; }
    }

    public class PlanItemPlanPlanoVindiModel
    {
        public long Id { get; set; }
        public int? Cycles { get; set; }
        public ProductProdutoVindiModel Product { get; set; }
    }

    public class PlanoVindiModel
    {
        public List<PlanPlanoVindiModel> Plans { get; set; }
    }

    public class PlanoDetalheVindiModel
    {
        public PlanPlanoVindiModel Plan { get; set; }
    }
}
