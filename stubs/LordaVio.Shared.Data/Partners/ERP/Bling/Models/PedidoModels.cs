// Stand-in for the client of Bling's API (no Bling server here): order lists, the order to add and what adding returns.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Models
{
    /// <summary>A page of the shop's orders.</summary>
    public class PedidoModels
    {
        public RetornoPedidoBlingModels Retorno { get; set; }
    }

    /// <summary>What adding an order returns: the order as kept, with its number.</summary>
    public class RetornoModels
    {
        public RetornoPedidoBlingModels Retorno { get; set; }
    }

    public class RetornoPedidoBlingModels
    {
        public List<DetalhePedido> Pedidos { get; set; }
    }

    /// <summary>The order to add.</summary>
    public class PedidosModels
    {
        public PedidoBlingModels Pedido { get; set; }
    }

    /// <summary>The order situations in use in the shop.</summary>
    public class AllStatusModels
    {
        public List<string> Situacoes { get; set; }
    }
}
