/*
 * Declares Shopify partner calls, each taking a ConfiguracaoModels. Four coupon creators return a
 * string and differ by discount kind. Customer and order reads come back as string-keyed pairs,
 * and an API check returns a bool.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IShopifyParceiroService
    {
        string AdicionarCupomFreteGratis(ConfiguracaoModels configuracao, string codigoCupom);
        /// <summary>
        /// This is the only coupon creator that ties the coupon to a product, whose code is given
        /// as a long.
        /// </summary>
        string AdicionarCupomProduto(ConfiguracaoModels configuracao, string codigoCupom, long codigoProduto, double valorCupom);
        string AdicionarCupomPorcentagem(ConfiguracaoModels configuracao, string codigoCupom, double valorCupom);
        string AdicionarCupomValorFixo(ConfiguracaoModels configuracao, string codigoCupom, double valorCupom);
        KeyValuePair<string, ClientesModels> Clientes(ConfiguracaoModels configuracao);
        KeyValuePair<string, PedidosModels> Vendas(ConfiguracaoModels configuracao);
        bool ValidarApi(ConfiguracaoModels configuracao);
    }
}
