// Stand-in for the client of Simplo7's API (no Simplo7 server here): a page of the shop's orders (Simplo7 sends the values as text).
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models
{
    public class PedidoModels
    {
        public List<ResultPedidoModels> Resultado { get; set; }
    }

    public class ResultPedidoModels
    {
        public WspedidoPedidoModels Wspedido { get; set; }
    }

    public class WspedidoPedidoModels
    {
        public string Id { get; set; }

        public string ClienteCpfcnpj { get; set; }

        public string PedidoStatusId { get; set; }

        public string TotalProdutos { get; set; }

        public string TotalDescontos { get; set; }

        public string TotalFrete { get; set; }

        public string TotalPedido { get; set; }

        public DateTime DataPedido { get; set; }
    }
}
