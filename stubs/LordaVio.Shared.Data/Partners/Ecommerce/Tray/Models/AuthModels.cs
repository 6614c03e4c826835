// Stand-in for the client of Tray's API (no Tray server here): the answer to an authorization and the shop's own data.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class AuthModels
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public string DateActivated { get; set; }

        public string DateExpirationAccessToken { get; set; }

        public string DateExpirationRefreshToken { get; set; }

        public string ApiHost { get; set; }

        public string StoreId { get; set; }
    }

    /// <summary>The shop's registration data (Tray's /info), read into the domain's TrayInfoViewModel.</summary>
    public class InfoModels
    {
        public string Id { get; set; }

        public string CompanyName { get; set; }

        public string Cnpj { get; set; }

        public string Email1 { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string PhoneNumber1 { get; set; }

        public string PhoneNumber2 { get; set; }

        public string PhoneNumber3 { get; set; }

        public InfoLogoModels Logo { get; set; }
    }

    public class InfoLogoModels
    {
        public string Https { get; set; }
    }
}
