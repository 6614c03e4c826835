// Stand-in for the client of WBuy's API (no WBuy server here): the coupon models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models
{
    public class CupomModels
    {
        public List<DatumCupomModels> Data { get; set; }
    }

    public class DatumCupomModels
    {
        public string Id { get; set; }

        public string Cupom { get; set; }

        public string Tipo { get; set; }

        public string Valor { get; set; }

        public string Vencimento { get; set; }
    }

    /// <summary>The answer to a coupon creation: the HTTP status code and the coupon created.</summary>
    public class CupomResultModels
    {
        public int ResponseCode { get; set; }

        public DatumCupomModels Data { get; set; }
    }

    public class CupomSendModels
    {
        public string cupom { get; set; }

        /// <summary>yyyy-MM-dd.</summary>
        public string vencimento { get; set; }

        public string tipo { get; set; }

        public string valor { get; set; }
    }
}
