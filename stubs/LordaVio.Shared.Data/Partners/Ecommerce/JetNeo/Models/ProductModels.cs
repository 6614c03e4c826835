// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): a product in the shop's queue.
namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models
{
    public class ProductModels : QueueModels
    {
        public long IdProduct { get; set; }
    }
}
