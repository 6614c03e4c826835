// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): the app's authorization by a shop, and the shop's data.
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    /// <summary>The token a shop gives the app for an authorization code.</summary>
    public class AuthorizeModels
    {
        /// <summary>The one-time code the shop sent the app.</summary>
        public string Code { get; set; }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>The shop's id (its storeId in every other call).</summary>
        [JsonProperty("user_id")]
        public long UserId { get; set; }
    }

    public class StoreModels
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
