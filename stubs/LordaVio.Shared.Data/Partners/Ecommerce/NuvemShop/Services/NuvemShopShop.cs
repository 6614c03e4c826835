// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): what Nuvemshop's clients share (the shop's key, its records).
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    internal static class NuvemShopShop
    {
        public const string Platform = "NuvemShop";

        /// <summary>A Nuvemshop shop is known by its store id and its access token (an app, by its client id and secret).</summary>
        public static string Key(string storeId, string token)
        {
            return storeId + "|" + token;
        }

        /// <summary>The key of a shop that may be written to; Nuvemshop refuses (401) an unknown one.</summary>
        public static string KnownKey(string storeId, string token)
        {
            var key = Key(storeId, token);
            if (!PartnerStore.IsKnown(Platform, key))
                throw new UnauthorizedAccessException("Nuvemshop: loja " + storeId + " não autorizada.");
            return key;
        }

        public static List<T> List<T>(string storeId, string token, string kind)
        {
            return PartnerStore.List<T>(Platform, Key(storeId, token), kind);
        }
    }
}
