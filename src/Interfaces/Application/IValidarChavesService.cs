/*
 * Declares key validation with one method per e-commerce platform, all returning
 * ValidarChavesViewModel. Parameters vary by platform, from a single token or key to a URL with
 * consumer key and secret. Vtex alone takes a ConfiguracaoModel.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IValidarChavesService
    {
        ValidarChavesViewModel TrayCorp(string token);
        ValidarChavesViewModel Vtex(ConfiguracaoModel configuracaoModel);
        ValidarChavesViewModel LojaIntegrada(string chave);
        ValidarChavesViewModel NuvemShop(string apiKey, string chaveSeguranca);
        ValidarChavesViewModel Dooca(string token);
        ValidarChavesViewModel WooCommerce(string url, string consumerKey, string consumerSecret);
        ValidarChavesViewModel TrayCommerce(string url, string token);
        ValidarChavesViewModel Tiny(string token);
        ValidarChavesViewModel Bling(string token);
        /// <summary>
        /// Wbuy is checked with a username and password rather than a token.
        /// </summary>
        ValidarChavesViewModel Wbuy(string username, string password);
        ValidarChavesViewModel BwCenter(string url, string token);
    }
}
