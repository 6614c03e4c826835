// Stand-in for the client of Eccosys's API (no Eccosys server here): the one place where Eccosys's data is read from PartnerStore.
using System.Linq;

namespace LordaVio.Shared.Data.Partners.ERP.Eccosys.Services
{
    /// <summary>An Eccosys account is known by its domain and token; its lists come 100 records from an offset.</summary>
    internal static class EccosysStore
    {
        internal const string Platform = "Eccosys";
        internal const int PageSize = 100;

        internal static string Key(string domain, string token) => domain + "|" + token;

        internal static IQueryable<T> Listar<T>(string domain, string token, string kind, long offset)
            => PartnerStore.List<T>(Platform, Key(domain, token), kind).Skip((int)offset).Take(PageSize).AsQueryable();
    }
}
