// Stand-in for the client of Dooca's API (no Dooca server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services
{
    /// <summary>
    /// What the Dooca clients share: a shop is known in PartnerStore as platform "Dooca" with its API token as key.
    /// Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class DoocaApi
    {
        private const string Plataforma = "Dooca";

        /// <summary>Items per page of a listing.</summary>
        internal const int TamanhoPagina = 20;

        private static string Chave(string token) => token;

        internal static bool Conhecida(string token) => PartnerStore.IsKnown(Plataforma, Chave(token));

        internal static List<T> Listar<T>(string token, string tipo) => PartnerStore.List<T>(Plataforma, Chave(token), tipo);

        internal static T Adicionar<T>(string token, string tipo, T registro)
        {
            if (!Conhecida(token))
                throw new UnauthorizedAccessException("Dooca: token não autorizado.");

            return PartnerStore.Add(Plataforma, Chave(token), tipo, registro);
        }

        internal static bool Remover<T>(string token, string tipo, Func<T, bool> filtro) => PartnerStore.Remove(Plataforma, Chave(token), tipo, filtro);

        internal static List<T> Pagina<T>(IEnumerable<T> itens, int page) => PartnerStore.Page(itens, page, TamanhoPagina);
    }
}
