/*
 * Forwards each call to one of two Tiny ERP services: customer listings go to the client service,
 * while order listings, order details and API-key validation go to the order service. The apikey,
 * date, status and page arguments are passed on unchanged, with page defaulting to 1, and no
 * results are changed or cached here.
 */
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class TinyService : ITinyService
    {
        private readonly TinyClienteService _tinyClienteService;
        private readonly TinyPedidoService _tinyPedidoService;

        public TinyService(TinyClienteService tinyClienteService, TinyPedidoService tinyPedidoService)
        {
            _tinyClienteService = tinyClienteService;
            _tinyPedidoService = tinyPedidoService;
        }

        public TinyClienteModels ListarTodosClientes(string apikey, int page = 1)
        {
            return _tinyClienteService.ListarTodos(apikey, page);
        }

        /// <summary>
        /// Same as ListarTodosClientes but routed to the client service's active-only listing.
        /// </summary>
        public TinyClienteModels ListarTodosClientesAtivos(string apikey, int page = 1)
        {
            return _tinyClienteService.ListarTodosAtivos(apikey, page);
        }

        public TinyPedidoModels ListarTodosPedidos(string apikey, int page = 1)
        {
            return _tinyPedidoService.ListarTodos(apikey, page);
        }

        /// <summary>
        /// Lists orders for one search date and status text, with status passed as-is to the order
        /// service.
        /// </summary>
        public TinyPedidoModels ListarPedidosPorData(string apikey, DateTime dataPesquisa, string situacao, int page = 1)
        {
            return _tinyPedidoService.ListarTodosPorData(apikey, dataPesquisa, situacao, page);
        }

        public TinyPedidoDetalheViewModels ListarPedidosPor(string apikey, string pedido)
        {
            return _tinyPedidoService.ListarPor(apikey, pedido);
        }

        /// <summary>
        /// Key validation is answered by the order service alone, so a key is judged by that
        /// service's check.
        /// </summary>
        public bool ValidApi(string apikey)
        {
            return _tinyPedidoService.ValidApi(apikey);
        }
    }
}
