// Stand-in for the client of VTEX's API (no VTEX server here): the shop's account.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class LojaModels
    {
        public string AccountName { get; set; }
    }
}
