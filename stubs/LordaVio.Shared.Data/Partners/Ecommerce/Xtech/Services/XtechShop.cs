// Stand-in for the client of Xtech's API (no Xtech server here): what Xtech's clients share (the shop's key, its records).
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services
{
    internal static class XtechShop
    {
        public const string Platform = "Xtech";

        /// <summary>An Xtech shop is known by its address (path url) and its api key.</summary>
        public static string Key(string pathUrl, string apiKey)
        {
            return pathUrl + "|" + apiKey;
        }

        /// <summary>The key of a shop that may be written to; Xtech refuses (401) an unknown one.</summary>
        public static string KnownKey(string pathUrl, string apiKey)
        {
            var key = Key(pathUrl, apiKey);
            if (!PartnerStore.IsKnown(Platform, key))
                throw new UnauthorizedAccessException("Xtech: loja " + pathUrl + " não autorizada.");
            return key;
        }

        public static List<T> List<T>(string pathUrl, string apiKey, string kind)
        {
            return PartnerStore.List<T>(Platform, Key(pathUrl, apiKey), kind);
        }
    }
}
