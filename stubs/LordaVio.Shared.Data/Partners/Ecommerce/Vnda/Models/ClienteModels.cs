// Stand-in for the client of Vnda's API (no Vnda server here): a customer of the shop.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models
{
    public class ClienteModels
    {
        public string Email { get; set; }
    }
}
