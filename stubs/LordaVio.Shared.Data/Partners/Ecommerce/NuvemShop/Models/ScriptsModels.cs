// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): a script put on the shop's pages.
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class ScriptsModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("src")]
        public string Src { get; set; }

        /// <summary>onload or onfirstinteraction.</summary>
        [JsonProperty("event")]
        public string Event { get; set; }

        /// <summary>store or checkout.</summary>
        [JsonProperty("where")]
        public string Where { get; set; }
    }
}
