// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Services
{
    /// <summary>
    /// What the WooCommerce clients share: a shop is known in PartnerStore as platform "WooCommerce" with key
    /// "{url}|{consumerKey}|{consumerSecret}". Writes need a known shop (the API refuses unknown keys); reads of an
    /// unknown shop find nothing.
    /// </summary>
    internal static class WooCommerceApi
    {
        private const string Plataforma = "WooCommerce";

        private static string Chave(string url, string consumerKey, string consumerSecret) => url + "|" + consumerKey + "|" + consumerSecret;

        internal static bool Conhecida(string url, string consumerKey, string consumerSecret) => PartnerStore.IsKnown(Plataforma, Chave(url, consumerKey, consumerSecret));

        internal static List<T> Listar<T>(string url, string consumerKey, string consumerSecret, string tipo)
            => PartnerStore.List<T>(Plataforma, Chave(url, consumerKey, consumerSecret), tipo);

        internal static T Adicionar<T>(string url, string consumerKey, string consumerSecret, string tipo, T registro)
        {
            if (!Conhecida(url, consumerKey, consumerSecret))
                throw new UnauthorizedAccessException("WooCommerce: consumer key/secret inválidos para " + url + ".");

            return PartnerStore.Add(Plataforma, Chave(url, consumerKey, consumerSecret), tipo, registro);
        }

        /// <summary>At most perPage items, from the item offset on.</summary>
        internal static IList<T> Pagina<T>(IEnumerable<T> itens, int perPage, int offset) => itens.Skip(offset).Take(perPage).ToList();
    }
}
