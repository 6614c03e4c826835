// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): orders, tracking codes and payment methods, kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class PedidoService
    {
        private const string Pedidos = "orders";

        public long PedidoAdicionar(string apiKey, PedidoAddModels model)
        {
            var agora = DateTime.Now;
            var pedido = LojaIntegradaApi.Adicionar(apiKey, Pedidos, new ObjectPedidoModels
            {
                Numero = PartnerStore.NextId(),
                Cliente = model.cliente,
                Situacao = model.situacao,
                ValorDesconto = model.valor_desconto,
                ValorEnvio = model.valor_envio,
                ValorSubtotal = model.valor_subtotal,
                ValorTotal = model.valor_total,
                DataCriacao = agora,
                DataModificacao = agora
            });
            return pedido.Numero;
        }

        public PedidoRastreioModels PedidoAdicionarRastreio(string apiKey, long pedidoId, string rastreio)
        {
            if (Buscar(apiKey, pedidoId) == null)
                throw new KeyNotFoundException($"Loja Integrada: pedido {pedidoId} não encontrado.");

            return LojaIntegradaApi.Adicionar(apiKey, "tracking", new PedidoRastreioModels { Id = PartnerStore.NextId(), Pedido = pedidoId, Codigo = rastreio });
        }

        public PedidoModels PedidoListarTodos(string apiKey, int limit, int offset) => Listar(apiKey, p => true, limit, offset);

        public PedidoModels PedidoListarTodos(string apiKey, string clienteId, int situacaoId, int limit, int offset)
            => Listar(apiKey, p => p.Cliente == "/api/v1/cliente/" + clienteId && p.Situacao?.Id == situacaoId, limit, offset);

        /// <summary>The orders created since the given date.</summary>
        public PedidoModels PedidoListarTodos(string apiKey, DateTime data, int limit, int offset)
            => Listar(apiKey, p => p.DataCriacao >= data, limit, offset);

        public PedidoModels PedidoListarTodos(string apiKey, int situacao, int limit, int offset)
            => Listar(apiKey, p => p.Situacao?.Id == situacao, limit, offset);

        public PedidoModels PedidoListarTodos(string apiKey, int situacao, DateTime data, int limit, int offset)
            => Listar(apiKey, p => p.Situacao?.Id == situacao && p.DataCriacao >= data, limit, offset);

        /// <summary>The orders modified since the given date.</summary>
        public PedidoModels PedidoListarTodosPorPeriodo(string apiKey, DateTime data, int limit, int offset)
            => Listar(apiKey, p => p.DataModificacao >= data, limit, offset);

        public PedidoDetalheModels PedidoListarPedido(string apiKey, long pedido)
        {
            var encontrado = Buscar(apiKey, pedido);
            return encontrado == null ? null : JsonConvert.DeserializeObject<PedidoDetalheModels>(JsonConvert.SerializeObject(encontrado));
        }

        public FormaDePagamentoModels PedidoListarFormaDePagamento(string apiKey, int limit, int offset)
            => new FormaDePagamentoModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectFormaDePagamentoModels>(apiKey, "paymentmethods"), limit, offset) };

        private static ObjectPedidoModels Buscar(string apiKey, long numero)
            => LojaIntegradaApi.Listar<ObjectPedidoModels>(apiKey, Pedidos).FirstOrDefault(p => p.Numero == numero);

        private static PedidoModels Listar(string apiKey, Func<ObjectPedidoModels, bool> filtro, int limit, int offset)
            => new PedidoModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectPedidoModels>(apiKey, Pedidos).Where(filtro), limit, offset) };
    }
}
