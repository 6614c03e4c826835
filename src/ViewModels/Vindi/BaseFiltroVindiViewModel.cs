/*
 * Base for the Vindi list filters: sets paging and sorting defaults and builds list query strings.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public abstract class BaseFiltroVindiViewModel
    {
        /// <summary>
        /// Defaults are page 1, 25 per page, sort by updated_at ascending, and an empty Code.
        /// </summary>
        public BaseFiltroVindiViewModel()
        {
            SortOrder = "asc";
            SortBy = "updated_at";
            Page = 1;
            PerPage = 25;
            Code = "";
        }

        [JsonProperty("page")]
        public int Page { get; set; }
        [JsonProperty("perPage")]
        public int PerPage { get; set; }
        [JsonProperty("sortOrder")]
        public string SortOrder { get; set; }
        [JsonProperty("sortBy")]
        public string SortBy { get; set; }
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Builds from its arguments only, not from the properties. For example, ("customers", 2,
        /// 50, "abc") gives
        /// "customers?page=2&amp;per_page=50&amp;sort_by=updated_at&amp;sort_order=asc&amp;query=code:abc".
        /// </summary>
        public string Query(string query, int page, int perPage,
                            string code = null,
                            string sortBy = "updated_at",
                            string sortOrder = "asc",
                            string queryString = "")
        {
            // A null or blank code drops the query segment entirely. Values are inserted as given.
            code = string.IsNullOrWhiteSpace(code) ? "" : $"&query=code:{code}";
            // queryString is appended verbatim, so it must start with its own "&".
            return $"{query}?page={page}&per_page={perPage}&sort_by={sortBy}&sort_order={sortOrder}{code}{queryString}";
        }
    }
}
