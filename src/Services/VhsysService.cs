/*
 * Exposes the Vhsys ERP operations behind IVhsysService by forwarding every call unchanged to the
 * injected Vhsys ClienteService or PedidoService. The class keeps no state beyond those two
 * services, and the token and secret travel with each call instead of being stored.
 */
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Services;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class VhsysService : IVhsysService
    {
        private readonly ClienteService _clienteService;
        private readonly PedidoService _pedidoService;

        public VhsysService(ClienteService clienteService, PedidoService pedidoService)
        {
            _clienteService = clienteService;
            _pedidoService = pedidoService;
        }

        /// <summary>
        /// When callers omit paging, these defaults of 250 items from offset 0 are applied and then
        /// passed straight on to the data service.
        /// </summary>
        public PedidoModels ListarTodosPedidos(string date, string status, string token, string secret, int limit = 250, int offset = 0)
            => _pedidoService.ListarTodos(date, status, token, secret, limit, offset);
        public VendaBalcaoModels VendaBalcao(string date, string status, string token, string secret, int limit = 250, int offset = 0)
            => _pedidoService.VendaBalcao(date, status, token, secret, limit, offset);
        public ClienteModels ListarTodosClientes(string date, string token, string secret, int limit = 250, int offset = 0)
            => _clienteService.ListarTodos(date, token, secret, limit, offset);
        public bool ValidApi(string token, string secret) 
            => _clienteService.ValidApi(token, secret);
    }
}
