// Stand-in for the client of CartPanda's API (no CartPanda server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Services
{
    /// <summary>
    /// What the CartPanda clients share: a shop is known in PartnerStore as platform "CartPanda" with key
    /// "{subdominio}|{token}". Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class CartPandaApi
    {
        private const string Plataforma = "CartPanda";
        internal const int TamanhoPagina = 50;

        private static string Chave(string subdominio, string token) => subdominio + "|" + token;

        internal static List<T> Listar<T>(string subdominio, string token, string tipo) => PartnerStore.List<T>(Plataforma, Chave(subdominio, token), tipo);

        internal static T Adicionar<T>(string subdominio, string token, string tipo, T registro)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(subdominio, token)))
                throw new UnauthorizedAccessException("CartPanda: token não autorizado para a loja " + subdominio + ".");

            return PartnerStore.Add(Plataforma, Chave(subdominio, token), tipo, registro);
        }
    }
}
