// Stand-in for the client of TrayCorp's API (no TrayCorp server here): what TrayCorp's clients share (the shop's key, its records, pages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services
{
    internal static class TrayCorpShop
    {
        public const string Platform = "TrayCorp";

        /// <summary>TrayCorp's default page size.</summary>
        public const int PageSize = 50;

        /// <summary>A TrayCorp shop is known by its API token.</summary>
        public static string Key(ParameterFilterModels filter)
        {
            return filter.TokenAuthorization;
        }

        /// <summary>The key of a shop that may be written to; TrayCorp refuses (401) an unknown token.</summary>
        public static string KnownKey(ParameterFilterModels filter)
        {
            if (!PartnerStore.IsKnown(Platform, Key(filter)))
                throw new UnauthorizedAccessException("TrayCorp: token não autorizado.");
            return Key(filter);
        }

        public static List<T> List<T>(ParameterFilterModels filter, string kind)
        {
            return PartnerStore.List<T>(Platform, Key(filter), kind);
        }

        /// <summary>The records created between the request's dataInicial and dataFinal (each optional), one page of them.</summary>
        public static List<T> Page<T>(IEnumerable<T> records, ParameterFilterModels filter, Func<T, DateTime> created)
        {
            var start = Date(filter, "dataInicial");
            var end = Date(filter, "dataFinal");
            var result = records.Where(r => (start == null || created(r) >= start) && (end == null || created(r) <= end));
            return PartnerStore.Page(result, filter.Page, PageSize);
        }

        public static CustomerModels Customer(ParameterFilterModels filter, string email)
        {
            return List<CustomerModels>(filter, "customers").FirstOrDefault(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        private static DateTime? Date(ParameterFilterModels filter, string name)
        {
            string value = null;
            if (filter.Filters == null || !filter.Filters.TryGetValue(name, out value))
                return null;
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) ? date : (DateTime?)null;
        }
    }
}
