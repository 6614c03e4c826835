// Stand-in for the client of Betalabs' API (no Betalabs server here): a coupon sent to the shop, and the answer with its id.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models
{
    public class CupomAddBetalabsModels
    {
        public int active { get; set; }

        public string code { get; set; }

        public string description { get; set; }

        public int max_use { get; set; }

        public int max_use_per_client { get; set; }

        public string eligibility { get; set; }

        public string valid_from { get; set; }

        public string valid_until { get; set; }
    }

    public class ResultadoCupomModels
    {
        public DataResultadoCupomModels Data { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class DataResultadoCupomModels : CupomAddBetalabsModels
    {
        public string Id { get; set; }
    }
}
