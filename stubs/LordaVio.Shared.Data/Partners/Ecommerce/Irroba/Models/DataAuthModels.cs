// Stand-in for the client of Irroba's API (no Irroba server here): the answer to a login, the token later calls send.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models
{
    public class DataAuthModels
    {
        public string Authorization { get; set; }
    }
}
