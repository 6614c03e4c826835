// Stand-in for the client of TrayCorp's API (no TrayCorp server here): an order (pedido) of the shop as kept in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models
{
    public class OrdersModels
    {
        public long PedidoId { get; set; }

        public int SituacaoPedidoId { get; set; }

        public DateTime Data { get; set; }

        public OrdersUsuarioModels Usuario { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorFrete { get; set; }

        public decimal ValorTotalPedido { get; set; }

        public List<OrdersPagamentoModels> Pagamento { get; set; }
    }

    public class OrdersUsuarioModels
    {
        public long UsuarioId { get; set; }
    }

    /// <summary>How the order was paid: a bank slip (boleto) or credit cards.</summary>
    public class OrdersPagamentoModels
    {
        public object Boleto { get; set; }

        public List<object> CartaoCredito { get; set; }
    }

    public class OrdersSituationsModels
    {
        public int SituacaoPedidoId { get; set; }
    }
}
