// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    /// <summary>
    /// What the Loja Integrada clients share: a shop is known in PartnerStore as platform "LojaIntegrada" with its
    /// chave_api as key. Writes need a known shop (the API refuses an unknown key); reads of an unknown shop find nothing.
    /// </summary>
    internal static class LojaIntegradaApi
    {
        private const string Plataforma = "LojaIntegrada";

        private static string Chave(string apiKey) => apiKey;

        internal static bool Conhecida(string apiKey) => PartnerStore.IsKnown(Plataforma, Chave(apiKey));

        internal static List<T> Listar<T>(string apiKey, string tipo) => PartnerStore.List<T>(Plataforma, Chave(apiKey), tipo);

        internal static T Adicionar<T>(string apiKey, string tipo, T registro)
        {
            if (!Conhecida(apiKey))
                throw new UnauthorizedAccessException("Loja Integrada: chave_api não autorizada.");

            return PartnerStore.Add(Plataforma, Chave(apiKey), tipo, registro);
        }

        /// <summary>The items from offset on, at most limit of them (the API's limit/offset paging).</summary>
        internal static List<T> Pagina<T>(IEnumerable<T> itens, int limit, int offset) => itens.Skip(offset).Take(limit).ToList();
    }
}
