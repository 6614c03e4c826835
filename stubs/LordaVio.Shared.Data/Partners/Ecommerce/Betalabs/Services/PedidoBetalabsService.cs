// Stand-in for the client of Betalabs' API (no Betalabs server here): the shop's orders, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services
{
    public class PedidoBetalabsService
    {
        public PedidoBetalabsModels Listar(string subdominio, string token, long offset)
            => new PedidoBetalabsModels { data = BetalabsApi.Listar<object>(subdominio, token, "orders", offset) };

        public bool ValidarAPI(string subdominio, string token) => BetalabsApi.Conhecida(subdominio, token);
    }
}
