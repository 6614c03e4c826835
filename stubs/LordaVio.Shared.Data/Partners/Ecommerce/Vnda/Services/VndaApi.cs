// Stand-in for the client of Vnda's API (no Vnda server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    /// <summary>
    /// What the Vnda clients share: a shop is known in PartnerStore as platform "Vnda" with key "{dominio}|{token}".
    /// A promotion's rules and coupons are the records of kinds "promotions/{id}/rules" and "promotions/{id}/coupons".
    /// Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class VndaApi
    {
        private const string Plataforma = "Vnda";
        internal const int TamanhoPagina = 50;

        private static string Chave(string token, string dominio) => dominio + "|" + token;

        internal static List<T> Listar<T>(string token, string dominio, string tipo) => PartnerStore.List<T>(Plataforma, Chave(token, dominio), tipo);

        internal static T Adicionar<T>(string token, string dominio, string tipo, T registro)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(token, dominio)))
                throw new UnauthorizedAccessException("Vnda: token não autorizado para a loja " + dominio + ".");

            return PartnerStore.Add(Plataforma, Chave(token, dominio), tipo, registro);
        }

        internal static string DaPromocao(long promocaoId, string tipo) => "promotions/" + promocaoId + "/" + tipo;
    }
}
