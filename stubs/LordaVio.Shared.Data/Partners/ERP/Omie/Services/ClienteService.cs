// Stand-in for the client of Omie's API (no Omie server here): lists the customers kept in PartnerStore.
using LordaVio.Shared.Data.Partners.ERP.Omie.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Omie.Services
{
    public class ClienteService
    {
        public ClienteModels Listar(ClienteVendaHeaderModels model)
        {
            return new ClienteModels { Pagina = model.Pagina, ClientesCadastro = OmieStore.Pagina<ClienteCadastroOmieModels>(model, "customers") };
        }
    }
}
