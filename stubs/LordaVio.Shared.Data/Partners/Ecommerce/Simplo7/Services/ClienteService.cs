// Stand-in for the client of Simplo7's API (no Simplo7 server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services
{
    public class ClienteService
    {
        public ClienteModels BuscarClientes(string lojaId, string token, int pagina)
            => new ClienteModels { Resultado = PartnerStore.Page(Simplo7Api.Listar<ResultClienteModels>(lojaId, token, "customers"), pagina, Simplo7Api.TamanhoPagina) };
    }
}
