// Stand-in for the client of Betalabs' API (no Betalabs server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services
{
    public class ClienteBetalabsService
    {
        public ClienteBetalabsModels Listar(string subdominio, string token, long offset)
            => new ClienteBetalabsModels { data = BetalabsApi.Listar<object>(subdominio, token, "customers", offset) };
    }
}
