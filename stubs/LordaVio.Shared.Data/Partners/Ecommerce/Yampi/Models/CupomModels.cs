// Stand-in for the client of Yampi's API (no Yampi server here): a coupon sent to the shop, and the answer with its id.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models
{
    public class CupomAddModels
    {
        public string Code { get; set; }

        /// <summary>v (value) or p (percentage).</summary>
        public string DiscountType { get; set; }

        public decimal Value { get; set; }

        public bool FreeShipment { get; set; }

        public RestrictionsCupomAddModels Restrictions { get; set; }
    }

    public class RestrictionsCupomAddModels
    {
        public CludeCupomAddModels Include { get; set; }
    }

    public class CludeCupomAddModels
    {
        public List<string> ProductsIds { get; set; }
    }

    public class CupomModels
    {
        public CupomModelsData Data { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class CupomModelsData : CupomAddModels
    {
        public string Id { get; set; }
    }
}
