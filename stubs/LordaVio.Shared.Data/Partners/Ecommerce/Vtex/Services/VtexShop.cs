// Stand-in for the client of VTEX's API (no VTEX server here): what VTEX's clients share (the shop's key, its records, pages).
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    internal static class VtexShop
    {
        public const string Platform = "Vtex";

        /// <summary>A VTEX shop is known by its account name and its app key and token.</summary>
        public static string Key(ConfiguracaoModel configuracao)
        {
            return configuracao.AccountName + "|" + configuracao.AppKey + "|" + configuracao.AppToken;
        }

        public static bool IsKnown(ConfiguracaoModel configuracao)
        {
            return PartnerStore.IsKnown(Platform, Key(configuracao));
        }

        /// <summary>The key of a shop that may be written to; VTEX refuses (401/403) unknown keys.</summary>
        public static string KnownKey(ConfiguracaoModel configuracao)
        {
            if (!IsKnown(configuracao))
                throw new UnauthorizedAccessException("VTEX: chaves inválidas para a conta " + configuracao.AccountName + ".");
            return Key(configuracao);
        }

        public static List<T> List<T>(ConfiguracaoModel configuracao, string kind)
        {
            return PartnerStore.List<T>(Platform, Key(configuracao), kind);
        }

        public static T Find<T>(ConfiguracaoModel configuracao, string kind, Func<T, bool> match)
        {
            return List<T>(configuracao, kind).FirstOrDefault(match);
        }
    }
}
