// Stand-in for the client of BWCenter's API (no BWCenter server here): the filter every call takes (shop, page, coupon data).
namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models
{
    public class FiltroModels
    {
        public string Token { get; set; }

        public string Dominio { get; set; }

        public string Documento { get; set; }

        public decimal Valor { get; set; }

        public string Tipo { get; set; }

        public int Pagina { get; set; }
    }
}
