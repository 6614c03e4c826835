// Stand-in for the client of Betalabs' API (no Betalabs server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services
{
    /// <summary>
    /// What the Betalabs clients share: a shop is known in PartnerStore as platform "Betalabs" with key
    /// "{subdominio}|{token}". Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class BetalabsApi
    {
        private const string Plataforma = "Betalabs";
        private const int Limite = 50;

        private static string Chave(string subdominio, string token) => subdominio + "|" + token;

        internal static bool Conhecida(string subdominio, string token) => PartnerStore.IsKnown(Plataforma, Chave(subdominio, token));

        /// <summary>The records from offset on, at most one page of them.</summary>
        internal static List<T> Listar<T>(string subdominio, string token, string tipo, long offset)
            => PartnerStore.List<T>(Plataforma, Chave(subdominio, token), tipo).Skip((int)offset).Take(Limite).ToList();

        internal static T Adicionar<T>(string subdominio, string token, string tipo, T registro)
        {
            if (!Conhecida(subdominio, token))
                throw new UnauthorizedAccessException("Betalabs: token não autorizado para a loja " + subdominio + ".");

            return PartnerStore.Add(Plataforma, Chave(subdominio, token), tipo, registro);
        }
    }
}
