// Stand-in for the client of BWCenter's API (no BWCenter server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Services
{
    public class ClienteBWCenterService
    {
        private const string Clientes = "customers";

        public ClienteBWCenterModels Listar(FiltroModels filtro)
            => BWCenterApi.Responder(filtro, new ClienteBWCenterModels
            {
                Registros = BWCenterApi.Pagina(filtro, BWCenterApi.Listar<RegistroClienteBWCenterModels>(filtro, Clientes))
            });
    }
}
