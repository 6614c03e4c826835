// Stand-in for the client of VTEX's API (no VTEX server here): a promotion (calculator configuration) as the shop keeps it in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class PromocaoAddModels
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string UtmSource { get; set; }

        public string UtmCampaign { get; set; }

        public int MaxUsagePerClient { get; set; }

        public bool MultipleUsePerClient { get; set; }

        public decimal NominalDiscountValue { get; set; }

        public decimal PercentualDiscountValue { get; set; }

        public int PercentualShippingDiscountValue { get; set; }

        public List<object> Products { get; set; }

        public bool ProductsAreInclusive { get; set; }

        public bool SkusAreInclusive { get; set; }

        public object SkusGift { get; set; }

        public string TotalValueMode { get; set; }

        public decimal TotalValueFloor { get; set; }

        public string MaxNumberOfAffectedItemsGroupKey { get; set; }

        public bool IdSellerIsInclusive { get; set; }

        public int Offset { get; set; }

        public int NewOffset { get; set; }
    }

    public class PromocaoModels
    {
        /// <summary>The promotion's id (a GUID, as VTEX gives).</summary>
        public string IdCalculatorConfiguration { get; set; }

        public string Name { get; set; }

        public string UtmSource { get; set; }

        public string UtmCampaign { get; set; }

        /// <summary>Why VTEX refused the promotion; null when it was saved.</summary>
        public List<string> Errors { get; set; }
    }
}
