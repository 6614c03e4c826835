/*
 * JSON shape that carries a JWT token together with the store and the functionality it applies to,
 * using camel-case keys.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using Newtonsoft.Json;

    public class Autorizacao
    {
        [JsonProperty("jwtToken")]
        public string JwtToken { get; set; }

        [JsonProperty("storeId")]
        public string StoreId { get; set; }

        [JsonProperty("functionality")]
        public string Functionality { get; set; }
    }
}
