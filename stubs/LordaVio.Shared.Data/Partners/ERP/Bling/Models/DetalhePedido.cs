// Stand-in for the client of Bling's API (no Bling server here): one Bling order, as PartnerStore keeps it (kind "orders").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Models
{
    /// <summary>One entry of Bling's order list; the points engine reads it back from the sale's JSON.</summary>
    public class DetalhePedido
    {
        public PedidoBlingModels Pedido { get; set; }
    }

    public class PedidoBlingModels
    {
        public string Numero { get; set; }
        public DateTime Data { get; set; }
        public string Situacao { get; set; }
        public string Desconto { get; set; }
        public string Valorfrete { get; set; }
        public string Totalprodutos { get; set; }
        public string Totalvenda { get; set; }
        public ClientePedidoBlingModels Cliente { get; set; }
        public List<ItemParcelaBlingModels> Parcelas { get; set; }
    }

    public class ClientePedidoBlingModels
    {
        public string Cnpj { get; set; }
    }

    public class ItemParcelaBlingModels
    {
        public ParcelaBlingModels Parcela { get; set; }
    }

    public class ParcelaBlingModels
    {
        public FormaPagamentoBlingModels FormaPagamento { get; set; }
    }

    public class FormaPagamentoBlingModels
    {
        public string Descricao { get; set; }
    }
}
