// Stand-in for the client of Tray's API (no Tray server here): the page a list answer holds.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class PagingModels
    {
        public long Total { get; set; }

        public int Page { get; set; }

        public int Limit { get; set; }
    }
}
