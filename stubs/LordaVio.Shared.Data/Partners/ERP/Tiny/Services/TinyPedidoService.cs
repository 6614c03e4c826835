// Stand-in for the client of Tiny's API (no Tiny server here): lists and fetches the orders kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Tiny.Services
{
    public class TinyPedidoService
    {
        public bool ValidApi(string apikey)
        {
            return PartnerStore.IsKnown(TinyStore.Platform, apikey);
        }

        public TinyPedidoModels ListarTodos(string apikey, int page)
        {
            return Pagina(TinyStore.Pedidos(apikey), page);
        }

        /// <summary>Orders from the searched day on, of the given situation (any when none is given).</summary>
        public TinyPedidoModels ListarTodosPorData(string apikey, DateTime dataPesquisa, string situacao, int page)
        {
            return Pagina(TinyStore.Pedidos(apikey).Where(x => x.DataPedido.Date >= dataPesquisa.Date
                && (string.IsNullOrWhiteSpace(situacao) || string.Equals(x.Situacao, situacao, StringComparison.OrdinalIgnoreCase))), page);
        }

        public TinyPedidoDetalheViewModels ListarPor(string apikey, string pedido)
        {
            return new TinyPedidoDetalheViewModels
            {
                Retorno = new RetornoTinyPedidoDetalheViewModels { Pedido = TinyStore.Pedidos(apikey).FirstOrDefault(x => x.Id == pedido) }
            };
        }

        private static TinyPedidoModels Pagina(IEnumerable<PedidoTinyModels> pedidos, int page)
        {
            return new TinyPedidoModels { Retorno = new RetornoTinyPedidoModels { Pedidos = PartnerStore.Page(pedidos, page, TinyStore.PageSize) } };
        }
    }
}
