/*
 * Holds NPS answer counts per group and each group's percentage, all as decimals. No JsonProperty
 * attributes are used, so the keys follow the property names.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardNpsViewModel
    {
        public decimal TotalRespostas { get; set; }
        public decimal Promotores { get; set; }
        public decimal Neutros { get; set; }
        public decimal Detratores { get; set; }
        public decimal PromotoresPorcentagem { get; set; }
        public decimal NeutrosPorcentagem { get; set; }
        public decimal DetratoresPorcentagem { get; set; }
    }
}
