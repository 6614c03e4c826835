// Stand-in for the client of Kruzer's API (no Kruzer server here): a coupon sent to the shop, and the answer.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Models
{
    public class CupomModels
    {
        /// <summary>The shop's organization (with Tenant, the shop's key).</summary>
        public string Organization { get; set; }

        public string Tenant { get; set; }

        public string Key { get; set; }

        public string Description { get; set; }

        public bool IsPercent { get; set; }

        public decimal DiscountValue { get; set; }

        public int ApplicableCases { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    /// <summary>The API's answer: the coupon as the shop keeps it, with its id, or a message saying why it was refused.</summary>
    public class CupomRetornoModels : CupomModels
    {
        public string Id { get; set; }

        public string Message { get; set; }
    }
}
