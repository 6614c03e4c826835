// Stand-in for the client of Tiny's API (no Tiny server here): Tiny orders, as PartnerStore keeps them (kind "orders").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Tiny.Models
{
    /// <summary>A page of the account's orders.</summary>
    public class TinyPedidoModels
    {
        public RetornoTinyPedidoModels Retorno { get; set; }
    }

    public class RetornoTinyPedidoModels
    {
        public List<PedidoTinyModels> Pedidos { get; set; }
    }

    /// <summary>One order in full; the points engine reads it back from the sale's JSON.</summary>
    public class TinyPedidoDetalheViewModels
    {
        public RetornoTinyPedidoDetalheViewModels Retorno { get; set; }
    }

    public class RetornoTinyPedidoDetalheViewModels
    {
        public PedidoTinyModels Pedido { get; set; }
    }

    public class PedidoTinyModels
    {
        public string Id { get; set; }
        public string Numero { get; set; }
        public DateTime DataPedido { get; set; }
        public string Situacao { get; set; }
        public string ValorDesconto { get; set; }
        public string ValorFrete { get; set; }
        public string TotalProdutos { get; set; }
        public string TotalPedido { get; set; }
        public ClientePedidoTinyModels Cliente { get; set; }
    }

    public class ClientePedidoTinyModels
    {
        public string CpfCnpj { get; set; }
    }
}
