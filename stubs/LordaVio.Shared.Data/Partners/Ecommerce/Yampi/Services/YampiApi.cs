// Stand-in for the client of Yampi's API (no Yampi server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Services
{
    /// <summary>
    /// What the Yampi clients share: a shop is known in PartnerStore as platform "Yampi" with key
    /// "{subdominio}|{token}|{secretKey}". Writes need a known shop (the API refuses unknown keys); reads of an unknown shop find nothing.
    /// </summary>
    internal static class YampiApi
    {
        private const string Plataforma = "Yampi";
        internal const int TamanhoPagina = 50;

        private static string Chave(string subdominio, string token, string secretKey) => subdominio + "|" + token + "|" + secretKey;

        internal static List<T> Listar<T>(string subdominio, string token, string secretKey, string tipo)
            => PartnerStore.List<T>(Plataforma, Chave(subdominio, token, secretKey), tipo);

        internal static T Adicionar<T>(string subdominio, string token, string secretKey, string tipo, T registro)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(subdominio, token, secretKey)))
                throw new UnauthorizedAccessException("Yampi: chaves não autorizadas para a loja " + subdominio + ".");

            return PartnerStore.Add(Plataforma, Chave(subdominio, token, secretKey), tipo, registro);
        }
    }
}
