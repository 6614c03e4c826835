using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>A Bling order as stored in the points entry's sale detail (JSON of Bling's order).</summary>
    public class DetalhePedido
    {
        [JsonProperty("pedido")]
        public PedidoDetalhe Pedido { get; set; }

        public class PedidoDetalhe
        {
            [JsonProperty("numero")]
            public string Numero { get; set; }

            [JsonProperty("situacao")]
            public string Situacao { get; set; }

            [JsonProperty("desconto")]
            public string Desconto { get; set; }

            [JsonProperty("valorfrete")]
            public string Valorfrete { get; set; }

            [JsonProperty("totalprodutos")]
            public string Totalprodutos { get; set; }

            [JsonProperty("totalvenda")]
            public string Totalvenda { get; set; }

            [JsonProperty("cliente")]
            public ClienteDetalhe Cliente { get; set; }

            [JsonProperty("parcelas")]
            public List<ParcelaItem> Parcelas { get; set; } = new List<ParcelaItem>();
        }

        public class ClienteDetalhe
        {
            [JsonProperty("cnpj")]
            public string Cnpj { get; set; }
        }

        public class ParcelaItem
        {
            [JsonProperty("parcela")]
            public ParcelaDetalhe Parcela { get; set; }
        }

        public class ParcelaDetalhe
        {
            [JsonProperty("forma_pagamento")]
            public FormaPagamentoDetalhe FormaPagamento { get; set; }
        }

        public class FormaPagamentoDetalhe
        {
            [JsonProperty("descricao")]
            public string Descricao { get; set; }
        }
    }
}
