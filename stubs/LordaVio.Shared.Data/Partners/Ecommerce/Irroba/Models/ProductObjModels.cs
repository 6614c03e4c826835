// Stand-in for the client of Irroba's API (no Irroba server here): a product of the shop.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models
{
    public class ProductObjModels
    {
        public List<DatumProductObjModels> Data { get; set; }
    }

    public class DatumProductObjModels
    {
        public long ProductId { get; set; }

        public string Price { get; set; }
    }
}
