// Stand-in for the client of Magento's API (no Magento server here): the shop's address and API user.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models
{
    public class Token
    {
        public string Url { get; set; }

        public string ApiUser { get; set; }

        public string ApiKey { get; set; }
    }
}
