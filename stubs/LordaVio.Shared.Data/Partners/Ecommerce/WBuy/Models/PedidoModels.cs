// Stand-in for the client of WBuy's API (no WBuy server here): the order models.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models
{
    public class PedidoModels
    {
        public List<DatumPedidoModels> Data { get; set; }
    }

    public class DatumPedidoModels
    {
        public string Id { get; set; }

        public string Identificacao { get; set; }

        /// <summary>When the order was placed.</summary>
        public DateTime Data { get; set; }

        public ClientePedidoModels Cliente { get; set; }

        public StatusPedidoModels Status { get; set; }

        public PagamentoPedidoModels Pagamento { get; set; }

        [JsonProperty("valor_total")]
        public ValorTotalPedidoModels ValorTotal { get; set; }

        public FretePedidoModels Frete { get; set; }
    }

    public class ClientePedidoModels
    {
        public string Id { get; set; }
    }

    public class StatusPedidoModels
    {
        public string Id { get; set; }

        public string Nome { get; set; }
    }

    public class PagamentoPedidoModels
    {
        public string Tipo { get; set; }
    }

    public class ValorTotalPedidoModels
    {
        public string Subtotal { get; set; }

        public string Desconto { get; set; }

        public string Total { get; set; }
    }

    public class FretePedidoModels
    {
        public string Valor { get; set; }
    }
}
