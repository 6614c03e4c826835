// Stand-in for the client of WBuy's API (no WBuy server here): the customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    public class ClienteService
    {
        public bool ValidApi(string username, string password) => WBuyApi.Conhecida(username, password);

        public ClienteModels ClienteListarTodos(string username, string password, int of, int to)
            => new ClienteModels { Data = WBuyApi.Pagina(WBuyApi.Listar<DatumClienteModels>(username, password, "customers"), of, to) };
    }
}
