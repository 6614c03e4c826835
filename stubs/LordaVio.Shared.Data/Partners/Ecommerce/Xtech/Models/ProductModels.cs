// Stand-in for the client of Xtech's API (no Xtech server here): the shop's products as kept in PartnerStore.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models
{
    public class ProductModels
    {
        public long id { get; set; }

        public string name { get; set; }

        public int stock { get; set; }
    }

    public class ProductListModels
    {
        public ProductModels product { get; set; }
    }

    /// <summary>A product as Xtech answers its update.</summary>
    public class ProductXtechModels
    {
        public ProductModels product { get; set; }
    }
}
