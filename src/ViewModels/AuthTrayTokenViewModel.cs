/*
 * Holds an access and refresh token pair, their expiry and activation dates, an API host and a
 * store id. Every field, dates and StoreId included, is a string, so callers must parse them.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class AuthTrayTokenViewModel
    {
        public string Message { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string DateExpirationAccessToken { get; set; }
        public string DateExpirationRefreshToken { get; set; }
        public string DateActivated { get; set; }
        public string ApiHost { get; set; }

        public string StoreId { get; set; }
    }
}
