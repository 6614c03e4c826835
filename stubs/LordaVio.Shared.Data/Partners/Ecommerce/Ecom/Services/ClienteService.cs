// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services
{
    public class ClienteService
    {
        public ClienteModels Listar(ConfiguracaoModels configuracao)
            => new ClienteModels { Result = EcomApi.Listar<ResultClienteModels>(configuracao, "customers") };
    }
}
