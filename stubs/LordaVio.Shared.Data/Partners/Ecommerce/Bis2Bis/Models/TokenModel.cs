// Stand-in for the client of Bis2Bis' API (no Bis2Bis server here): the shop's address and API user.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Bis2Bis.Models
{
    public class TokenModel
    {
        public TokenModel(string url, string username, string apiKey)
        {
            Url = url;
            Username = username;
            ApiKey = apiKey;
        }

        public string Url { get; set; }

        public string Username { get; set; }

        public string ApiKey { get; set; }
    }
}
