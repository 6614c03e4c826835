// Stand-in for the client of Shopify's Admin API (no Shopify server here): the shop's access settings.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models
{
    public class ConfiguracaoModels
    {
        public string ApiKey { get; set; }

        /// <summary>The shop's host name, e.g. "minhaloja.myshopify.com".</summary>
        public string Hostname { get; set; }

        /// <summary>The Admin API version, e.g. "2024-01".</summary>
        public string Version { get; set; }
    }
}
