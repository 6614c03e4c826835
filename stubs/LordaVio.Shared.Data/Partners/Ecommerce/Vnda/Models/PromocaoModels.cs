// Stand-in for the client of Vnda's API (no Vnda server here): a promotion, its discount rule and its coupons.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models
{
    public class PromocaoAddModels
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime StartAt { get; set; }

        public DateTime EndAt { get; set; }
    }

    /// <summary>The promotion as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class PromocaoModels : PromocaoAddModels
    {
        public long Id { get; set; }
    }

    public class RegraModels
    {
        public decimal Amount { get; set; }

        /// <summary>% or R$.</summary>
        public string AmountType { get; set; }

        public string ApplyTo { get; set; }

        public string ProductId { get; set; }
    }

    public class CupomAddModels
    {
        public string Code { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class CupomModels : CupomAddModels
    {
        public string Id { get; set; }
    }
}
