// Stand-in for the client of Tray's API (no Tray server here): what Tray's clients share (the shop's key, its records, filters, pages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    internal static class TrayShop
    {
        public const string Platform = "Tray";

        /// <summary>Tray's default page size ("limit").</summary>
        public const int PageSize = 30;

        /// <summary>A Tray shop is known by its API address and the authorization code it gave the app.</summary>
        public static string Key(string apiAddress, string code)
        {
            return apiAddress + "|" + code;
        }

        public static string Key(ParameterModels parameter)
        {
            return Key(parameter.ApiAddress ?? parameter.ParameterAuth?.ApiAddress, parameter.ParameterAuth?.Code);
        }

        /// <summary>The key of a shop that may be written to; Tray refuses (401) an unknown one.</summary>
        public static string KnownKey(ParameterModels parameter)
        {
            var key = Key(parameter);
            if (!PartnerStore.IsKnown(Platform, key))
                throw new UnauthorizedAccessException("Tray: loja não autorizada (" + parameter.ApiAddress + ").");
            return key;
        }

        public static List<T> List<T>(ParameterModels parameter, string kind)
        {
            return PartnerStore.List<T>(Platform, Key(parameter), kind);
        }

        /// <summary>
        /// The records whose field matches each filter of the request (Tray's snake_case names, e.g. customer_id;
        /// several values separated by commas). A filter naming no field of the record is not applied.
        /// </summary>
        public static List<T> Filter<T>(IEnumerable<T> records, IDictionary<string, string> filters, Func<T, object> data)
        {
            var result = records.ToList();
            if (filters == null)
                return result;

            foreach (var filter in filters.Where(f => !string.IsNullOrWhiteSpace(f.Value)))
            {
                var name = filter.Key.Replace("_", "");
                var values = filter.Value.Split(',').Select(v => v.Trim()).ToList();
                result = result.Where(r =>
                {
                    var item = data(r);
                    var property = item?.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                    return property == null || values.Contains(Convert.ToString(property.GetValue(item), CultureInfo.InvariantCulture) ?? "", StringComparer.OrdinalIgnoreCase);
                }).ToList();
            }
            return result;
        }

        public static List<T> Page<T>(List<T> records, int page)
        {
            return PartnerStore.Page(records, page, PageSize);
        }

        public static PagingModels Paging<T>(List<T> records, int page)
        {
            return new PagingModels { Total = records.Count, Page = Math.Max(page, 1), Limit = PageSize };
        }
    }
}
