// Stand-in for the client of Xtech's API (no Xtech server here): a customer of the shop as kept in PartnerStore.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models
{
    public class ClienteModels
    {
        public long id { get; set; }

        public string name { get; set; }

        public string email { get; set; }
    }
}
