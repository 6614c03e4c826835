// Stand-in for the client of Magento's API (no Magento server here): keeps each shop's data in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Magento.Services
{
    /// <summary>
    /// What the Magento clients share: a shop is known in PartnerStore as platform "Magento" with key
    /// "{Url}|{ApiUser}|{ApiKey}". Reads of an unknown shop find nothing.
    /// </summary>
    internal static class MagentoApi
    {
        private const string Plataforma = "Magento";

        private static string Chave(Token token) => token.Url + "|" + token.ApiUser + "|" + token.ApiKey;

        internal static bool Conhecida(Token token) => PartnerStore.IsKnown(Plataforma, Chave(token));

        internal static List<T> Listar<T>(Token token, string tipo) => PartnerStore.List<T>(Plataforma, Chave(token), tipo);

        internal static T Adicionar<T>(Token token, string tipo, T registro) => PartnerStore.Add(Plataforma, Chave(token), tipo, registro);
    }
}
