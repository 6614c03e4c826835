// Stand-in for the client of Simplo7's API (no Simplo7 server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services
{
    /// <summary>
    /// What the Simplo7 clients share: a shop is known in PartnerStore as platform "Simplo7" with key "{lojaId}|{token}".
    /// Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class Simplo7Api
    {
        private const string Plataforma = "Simplo7";
        internal const int TamanhoPagina = 50;

        private static string Chave(string lojaId, string token) => lojaId + "|" + token;

        internal static List<T> Listar<T>(string lojaId, string token, string tipo) => PartnerStore.List<T>(Plataforma, Chave(lojaId, token), tipo);

        internal static T Adicionar<T>(string lojaId, string token, string tipo, T registro)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(lojaId, token)))
                throw new UnauthorizedAccessException("Simplo7: token não autorizado para a loja " + lojaId + ".");

            return PartnerStore.Add(Plataforma, Chave(lojaId, token), tipo, registro);
        }
    }
}
