// Stand-in for the client of Bling's API (no Bling server here): adds and lists the orders kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Services
{
    public class PedidoService
    {
        /// <summary>
        /// In this stub a key is valid only when a shop was registered for it in PartnerStore; no
        /// request goes to Bling.
        /// </summary>
        public bool ValidApi(string apikey)
        {
            return PartnerStore.IsKnown(BlingStore.Platform, apikey);
        }

        /// <summary>
        /// This stub stores the order in PartnerStore, filling a blank number and an unset date
        /// itself.
        /// </summary>
        public RetornoModels Pedido(string apikey, PedidosModels obj)
        {
            var pedido = obj.Pedido;
            if (string.IsNullOrWhiteSpace(pedido.Numero))
            {
                pedido.Numero = PartnerStore.NextId().ToString();
            }
            if (pedido.Data == default(DateTime))
            {
                pedido.Data = DateTime.Now;
            }

            var detalhe = PartnerStore.Add(BlingStore.Platform, apikey, "orders", new DetalhePedido { Pedido = pedido });
            return new RetornoModels { Retorno = new RetornoPedidoBlingModels { Pedidos = new List<DetalhePedido> { detalhe } } };
        }

        public AllStatusModels ListarStatus(string apikey)
        {
            return new AllStatusModels
            {
                Situacoes = BlingStore.Pedidos(apikey).Select(x => x.Pedido.Situacao).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().ToList()
            };
        }

        public PedidoModels PedidoListarTodos(string apikey, int page)
        {
            return Pagina(BlingStore.Pedidos(apikey), page);
        }

        public PedidoModels PedidoListarTodos(string apikey, int page, DateTime inicio, DateTime fim)
        {
            return Pagina(BlingStore.Pedidos(apikey).Where(x => x.Pedido.Data >= inicio && x.Pedido.Data <= fim), page);
        }

        /// <summary>Orders from a date on whose situation is one of the comma-separated situations.</summary>
        public PedidoModels PedidoListarTodosPorStatus(string apikey, int page, DateTime inicio, string situacoes)
        {
            var lista = (situacoes ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList();
            return Pagina(BlingStore.Pedidos(apikey).Where(x => x.Pedido.Data >= inicio
                && (!lista.Any() || lista.Any(s => string.Equals(s, x.Pedido.Situacao, StringComparison.OrdinalIgnoreCase)))), page);
        }

        private static PedidoModels Pagina(IEnumerable<DetalhePedido> pedidos, int page)
        {
            return new PedidoModels { Retorno = new RetornoPedidoBlingModels { Pedidos = PartnerStore.Page(pedidos, page, BlingStore.PageSize) } };
        }
    }
}
