/*
 * Passes Bling ERP calls through to the order and client services, with each call carrying the
 * account's API key. Order listings come in three shapes: by page, by page within a start and end
 * date, and by page from a start date filtered by a situacoes string. Clients are listed by page
 * or looked up by CPF/CNPJ. No state is kept besides the two injected services.
 */
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;
using LordaVio.Shared.Data.Partners.ERP.Bling.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class BlingService : IBlingService
    {
        private readonly ClienteService _clienteService;
        private readonly PedidoService _pedidoService;
        public BlingService(
            ClienteService clienteService,
            PedidoService pedidoService
            )
        {
            _clienteService = clienteService;
            _pedidoService = pedidoService;
        }

        /// <summary>
        /// API key validity is checked through the order service.
        /// </summary>
        public bool ValidApi(string apikey)
        {
            return _pedidoService.ValidApi(apikey);
        }

        public RetornoModels Pedido(string apikey, PedidosModels obj)
        {
            return _pedidoService.Pedido(apikey, obj);
        }

        public AllStatusModels ListarStatus(string apikey)
        {
            return _pedidoService.ListarStatus(apikey);
        }

        public PedidoModels PedidoListarTodos(string apikey, int page)
        {
            return _pedidoService.PedidoListarTodos(apikey, page);
        }

        public PedidoModels PedidoListarTodos(string apikey, int page, DateTime inicio, DateTime fim)
        {
            return _pedidoService.PedidoListarTodos(apikey, page, inicio, fim);
        }

        /// <summary>
        /// situacoes is handed on unchanged as a single string, so its format is set by the order
        /// service.
        /// </summary>
        public PedidoModels PedidoListarTodosPorStatus(string apikey, int page, DateTime inicio, string situacoes)
        {
            return _pedidoService.PedidoListarTodosPorStatus(apikey, page, inicio, situacoes);
        }

        public ClienteResultModels ClienteListarTodosClientes(string apikey, int page)
        {
            return _clienteService.ClienteListarTodos(apikey, page);
        }

        public ClienteResultModels ClienteListarPor(string apikey, string cpfCnpj)
        {
            return _clienteService.ClienteListarPor(apikey, cpfCnpj);
        }
    }
}
