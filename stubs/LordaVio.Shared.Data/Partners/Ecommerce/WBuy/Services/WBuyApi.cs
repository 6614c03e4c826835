// Stand-in for the client of WBuy's API (no WBuy server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    /// <summary>
    /// What the WBuy clients share: a shop is known in PartnerStore as platform "WBuy" with key "{username}:{password}"
    /// (the API user's credentials). Writes need a known shop (the API refuses unknown credentials); reads of an unknown
    /// shop find nothing.
    /// </summary>
    internal static class WBuyApi
    {
        private const string Plataforma = "WBuy";

        private static string Chave(string username, string password) => username + ":" + password;

        internal static bool Conhecida(string username, string password) => PartnerStore.IsKnown(Plataforma, Chave(username, password));

        internal static List<T> Listar<T>(string username, string password, string tipo) => PartnerStore.List<T>(Plataforma, Chave(username, password), tipo);

        internal static T Adicionar<T>(string username, string password, string tipo, T registro)
        {
            if (!Conhecida(username, password))
                throw new UnauthorizedAccessException("WBuy: usuário ou senha da API inválidos.");

            return PartnerStore.Add(Plataforma, Chave(username, password), tipo, registro);
        }

        /// <summary>The API's "limit=of,to" paging: at most "to" items, from the item "of" on.</summary>
        internal static List<T> Pagina<T>(IEnumerable<T> itens, int of, int to) => itens.Skip(of).Take(to).ToList();
    }
}
