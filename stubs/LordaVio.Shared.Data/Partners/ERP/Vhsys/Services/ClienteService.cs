// Stand-in for the client of Vhsys's API (no Vhsys server here): lists the customers kept in PartnerStore.
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Services
{
    public class ClienteService
    {
        public ClienteModels ListarTodos(string date, string token, string secret, int limit, int offset)
        {
            return new ClienteModels
            {
                Data = VhsysStore.Listar<DataClienteVhsysModels>(token, secret, "customers", x => VhsysStore.Desde(date, x.DataCadCliente), limit, offset)
            };
        }

        public bool ValidApi(string token, string secret)
        {
            return PartnerStore.IsKnown(VhsysStore.Platform, VhsysStore.Key(token, secret));
        }
    }
}
