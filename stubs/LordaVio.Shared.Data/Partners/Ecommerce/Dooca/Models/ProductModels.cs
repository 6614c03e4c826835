// Stand-in for the client of Dooca's API (no Dooca server here): the product models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models
{
    public class ProductModels
    {
        public List<DatumProductModels> Data { get; set; }
    }

    public class DatumProductModels
    {
        public long Id { get; set; }

        public bool Active { get; set; }
    }
}
