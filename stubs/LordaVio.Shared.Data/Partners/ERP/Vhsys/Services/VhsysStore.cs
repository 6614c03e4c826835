// Stand-in for the client of Vhsys's API (no Vhsys server here): the one place where Vhsys's data is read from PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Services
{
    /// <summary>A Vhsys account is known by its access token and secret token; lists come as limit records from an offset.</summary>
    internal static class VhsysStore
    {
        internal const string Platform = "Vhsys";

        internal static string Key(string token, string secret) => token + "|" + secret;

        internal static List<T> Listar<T>(string token, string secret, string kind, Func<T, bool> filtro, int limit, int offset)
            => PartnerStore.List<T>(Platform, Key(token, secret), kind).Where(filtro).Skip(offset).Take(limit).ToList();

        /// <summary>True when the record's date is on or after the asked date, or no date is asked.</summary>
        internal static bool Desde(string date, DateTime data)
            => !DateTime.TryParse(date, out DateTime desde) || data.Date >= desde.Date;
    }
}
