// Stand-in for the client of Irroba's API (no Irroba server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services
{
    public class ClientService
    {
        public bool ValidarApi(string username, string password) => IrrobaApi.Conhecida(username, password);

        public ClientModels Listar(string token, long page)
            => new ClientModels { Data = PartnerStore.Page(IrrobaApi.Listar<DatumClientModels>(token, "customers"), (int)page, IrrobaApi.TamanhoPagina) };
    }
}
