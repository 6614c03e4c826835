// Stand-in for the client of CartPanda's API (no CartPanda server here): a coupon sent to the shop, and the answer with its id.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models
{
    public class CupomAddModels
    {
        public string Code { get; set; }

        public string Type { get; set; }

        public decimal Discount { get; set; }

        public string AppliesTo { get; set; }

        public List<string> AppliesToSpecificProduct { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class CupomDataModels : CupomAddModels
    {
        public string Id { get; set; }
    }
}
