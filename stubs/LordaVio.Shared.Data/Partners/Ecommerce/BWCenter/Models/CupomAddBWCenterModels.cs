// Stand-in for the client of BWCenter's API (no BWCenter server here): a coupon sent to the shop.
namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models
{
    public class CupomAddBWCenterModels
    {
        public string Codigo { get; set; }

        public string Token { get; set; }

        public int Status { get; set; }

        public string IdProduto { get; set; }

        public decimal? Valor { get; set; }

        public decimal? Porcentagem { get; set; }

        public int FreteGratis { get; set; }
    }
}
