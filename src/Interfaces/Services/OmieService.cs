/*
 * Declares the Omie contract. ValidApi takes an apiKey and a storeId, and both listing calls take
 * the same ClienteVendaHeaderModels argument.
 */
using LordaVio.Shared.Data.Partners.ERP.Omie.Models;
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IOmieService
    {
        bool ValidApi(string apiKey, string storeId);

        ClienteModels ListarClientes(ClienteVendaHeaderModels model);

        VendaModels ListarPedidos(ClienteVendaHeaderModels model);
    }
}
