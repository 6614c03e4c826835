/*
 * Operations against the partner store reached through a ConfiguracaoModels. There are four
 * coupon-creation calls that return the created coupon's code as a string. ResgatarEcomPlusService
 * treats a blank return as failure. The interface also covers fetching customers and sales and
 * checking API access.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

    public interface IEcomPlusParceiroService : IBaseAppService
    {
        string AdicionarCupomPorcentagem(ConfiguracaoModels configuracao, string codigoCupom, decimal valorCupom, bool acumulativo);

        string AdicionarCupomValorFixo(ConfiguracaoModels configuracao, string codigoCupom, decimal valorCupom, bool acumulativo);

        string AdicionarCupomProduto(ConfiguracaoModels configuracao, string codigoCupom, string codigoProduto, bool acumulativo);

        string AdicionarCupomFreteGratis(ConfiguracaoModels configuracao, string codigoCupom, bool acumulativo);

        ClienteModels Clientes(ConfiguracaoModels configuracao);

        PedidoModels Vendas(ConfiguracaoModels configuracao);

        bool ValidarApi(ConfiguracaoModels configuracao);

    }
}
