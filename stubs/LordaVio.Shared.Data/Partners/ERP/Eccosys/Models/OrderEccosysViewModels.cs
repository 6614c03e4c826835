// Stand-in for the client of Eccosys's API (no Eccosys server here): Eccosys orders and point-of-sale orders, as PartnerStore keeps them.
using System;

namespace LordaVio.Shared.Data.Partners.ERP.Eccosys.Models
{
    /// <summary>The fields of an Eccosys order; the points engine reads them back from the sale's JSON.</summary>
    public class OrderEccosysViewModels
    {
        public long Id { get; set; }
        public string IdContato { get; set; }
        public DateTime Data { get; set; }
        public string SituacaoDescricao { get; set; }
        public string Desconto { get; set; }
        public string Frete { get; set; }
        public string TotalVenda { get; set; }
    }

    /// <summary>An order of the shop (kind "orders").</summary>
    public class OrderModels : OrderEccosysViewModels
    {
    }

    /// <summary>An order of the point of sale (kind "pdvs").</summary>
    public class OrderPdvModels : OrderEccosysViewModels
    {
    }
}
