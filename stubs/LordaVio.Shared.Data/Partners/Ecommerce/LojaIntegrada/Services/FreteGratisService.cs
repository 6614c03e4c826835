// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): free shipping and shipping methods, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class FreteGratisService
    {
        public FreteGratisModels FreteGratisListarTodos(string apiKey, int limit, int offset)
            => new FreteGratisModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectFreteGratisModels>(apiKey, "freeshipping"), limit, offset) };

        public EnvioModels FreteGratisListarFormaDeEnvio(string apiKey, int limit, int offset)
            => new EnvioModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectEnvioModels>(apiKey, "shippingmethods"), limit, offset) };
    }
}
