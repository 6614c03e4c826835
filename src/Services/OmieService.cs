/*
 * Exposes the Omie ERP client and sales listings, and an API credential check, by forwarding each
 * call to the matching partner service.
 */
using LordaVio.Shared.Data.Partners.ERP.Omie.Models;
using LordaVio.Shared.Data.Partners.ERP.Omie.Services;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class OmieService : IOmieService
    {
        private readonly ClienteService _clienteService;
        private readonly VendaService _vendaService;

        public OmieService(ClienteService clienteService,
                           VendaService vendaService)
        {
            _clienteService = clienteService;
            _vendaService = vendaService;
        }

        public ClienteModels ListarClientes(ClienteVendaHeaderModels model)
            => _clienteService.Listar(model);

        public VendaModels ListarPedidos(ClienteVendaHeaderModels model)
            => _vendaService.Listar(model);

        /// <summary>
        /// The API key and store id are passed to the sales service's check in the same order they
        /// are received.
        /// </summary>
        public bool ValidApi(string apiKey, string storeId)
            => _vendaService.ValidApi(apiKey, storeId);
    }
}
