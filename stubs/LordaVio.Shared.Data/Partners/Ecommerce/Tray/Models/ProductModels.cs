// Stand-in for the client of Tray's API (no Tray server here): the shop's products as kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class ProductModels
    {
        public PagingModels Paging { get; set; }

        public List<ObjectProductModels> Products { get; set; }
    }

    public class ObjectProductModels
    {
        public DataProductModels Product { get; set; }
    }

    public class DataProductModels
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Reference { get; set; }
    }
}
