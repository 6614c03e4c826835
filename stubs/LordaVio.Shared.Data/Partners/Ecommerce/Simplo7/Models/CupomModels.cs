// Stand-in for the client of Simplo7's API (no Simplo7 server here): a coupon sent to the shop, and the answer with its id.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models
{
    public class CupomAdicionarModels
    {
        public CupomAdicionarDataModels Wscupom { get; set; }
    }

    public class CupomAdicionarDataModels
    {
        public string Codigo { get; set; }

        public string Nome { get; set; }

        /// <summary>valor or percentual.</summary>
        public string Tipo { get; set; }

        public string TipoCupom { get; set; }

        public decimal Valor { get; set; }

        public decimal Percentual { get; set; }

        public bool FreteGratis { get; set; }

        public string ProdutoId { get; set; }
    }

    public class CupomRetornoAdicionarModels
    {
        public CupomRetonoModels Wscupom { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class CupomRetonoModels : CupomAdicionarDataModels
    {
        public string Id { get; set; }
    }
}
