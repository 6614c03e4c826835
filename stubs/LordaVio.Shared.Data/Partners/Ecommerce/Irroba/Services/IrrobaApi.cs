// Stand-in for the client of Irroba's API (no Irroba server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services
{
    /// <summary>
    /// What the Irroba clients share: a shop is known in PartnerStore as platform "Irroba" with key "{username}|{password}".
    /// A login gives a token that the other calls send: the token is kept in PartnerStore as a key of its own, whose
    /// one "session" record is the shop's key. Writes need a valid token; reads with an unknown token find nothing.
    /// </summary>
    internal static class IrrobaApi
    {
        private const string Plataforma = "Irroba";
        private const string Sessao = "session";
        internal const int TamanhoPagina = 50;

        private static string Chave(string username, string password) => username + "|" + password;

        internal static bool Conhecida(string username, string password) => PartnerStore.IsKnown(Plataforma, Chave(username, password));

        /// <summary>A new token for a known shop; none for unknown credentials.</summary>
        internal static string Entrar(string username, string password)
        {
            if (!Conhecida(username, password))
                return null;

            var token = Guid.NewGuid().ToString("N");
            PartnerStore.Add(Plataforma, token, Sessao, Chave(username, password));
            return token;
        }

        /// <summary>The shop a token was given for (null for an unknown token).</summary>
        private static string Loja(string token) => PartnerStore.List<string>(Plataforma, token, Sessao).FirstOrDefault();

        internal static List<T> Listar<T>(string token, string tipo) => PartnerStore.List<T>(Plataforma, Loja(token), tipo);

        internal static T Adicionar<T>(string token, string tipo, T registro)
        {
            var loja = Loja(token);
            if (loja == null)
                throw new UnauthorizedAccessException("Irroba: token não autorizado.");

            return PartnerStore.Add(Plataforma, loja, tipo, registro);
        }
    }
}
