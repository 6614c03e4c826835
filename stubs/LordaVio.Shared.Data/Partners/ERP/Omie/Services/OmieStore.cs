// Stand-in for the client of Omie's API (no Omie server here): the one place where Omie's data is read from PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.ERP.Omie.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Omie.Services
{
    /// <summary>An Omie account is known by its app key and app secret.</summary>
    internal static class OmieStore
    {
        internal const string Platform = "Omie";

        internal static string Key(string appKey, string appSecret) => appKey + "|" + appSecret;

        /// <summary>The page the request asks for, of the records of the request's account.</summary>
        internal static List<T> Pagina<T>(ClienteVendaHeaderModels header, string kind)
            => PartnerStore.Page(PartnerStore.List<T>(Platform, Key(header.AppKey, header.AppSecret), kind), header.Pagina, header.RegistrosPorPagina);
    }
}
