// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the order and payment-method models.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class PedidoModels
    {
        public List<ObjectPedidoModels> Objects { get; set; }
    }

    public class ObjectPedidoModels
    {
        public long Numero { get; set; }

        /// <summary>Resource of the customer, e.g. "/api/v1/cliente/12".</summary>
        public string Cliente { get; set; }

        public SituacaoPedidoModels Situacao { get; set; }

        [JsonProperty("valor_desconto")]
        public string ValorDesconto { get; set; }

        [JsonProperty("valor_envio")]
        public string ValorEnvio { get; set; }

        [JsonProperty("valor_subtotal")]
        public string ValorSubtotal { get; set; }

        [JsonProperty("valor_total")]
        public string ValorTotal { get; set; }

        [JsonProperty("data_criacao")]
        public DateTime DataCriacao { get; set; }

        [JsonProperty("data_modificacao")]
        public DateTime DataModificacao { get; set; }
    }

    public class SituacaoPedidoModels
    {
        public int Id { get; set; }

        public string Nome { get; set; }
    }

    public class PedidoDetalheModels : ObjectPedidoModels
    {
    }

    public class PedidoAddModels
    {
        public string cliente { get; set; }

        public SituacaoPedidoModels situacao { get; set; }

        public string valor_desconto { get; set; }

        public string valor_envio { get; set; }

        public string valor_subtotal { get; set; }

        public string valor_total { get; set; }
    }

    public class PedidoRastreioModels
    {
        public long Id { get; set; }

        public long Pedido { get; set; }

        public string Codigo { get; set; }
    }

    public class FormaDePagamentoModels
    {
        public List<ObjectFormaDePagamentoModels> Objects { get; set; }
    }

    public class ObjectFormaDePagamentoModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }
    }
}
