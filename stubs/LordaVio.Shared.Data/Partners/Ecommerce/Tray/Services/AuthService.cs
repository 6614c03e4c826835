// Stand-in for the client of Tray's API (no Tray server here): authorizes a shop that PartnerStore knows and reads its data.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class AuthService
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Exchanges the shop's code for tokens: 200 for a shop PartnerStore knows with that address and code, 401 otherwise.</summary>
        public AuthModels Auth(ParameterAuthModels parameter)
        {
            var shop = new ParameterModels { ApiAddress = parameter.ApiAddress, ParameterAuth = parameter };
            if (!PartnerStore.IsKnown(TrayShop.Platform, TrayShop.Key(shop)))
                return new AuthModels { Code = 401, Message = "Tray: código de autorização inválido." };

            var now = DateTime.Now;
            return new AuthModels
            {
                Code = 200,
                Message = "Autenticação realizada com sucesso",
                AccessToken = Guid.NewGuid().ToString("N"),
                RefreshToken = Guid.NewGuid().ToString("N"),
                DateActivated = now.ToString(DateFormat),
                DateExpirationAccessToken = now.AddHours(3).ToString(DateFormat),
                DateExpirationRefreshToken = now.AddDays(30).ToString(DateFormat),
                ApiHost = parameter.ApiAddress,
                StoreId = AuthInfo(shop)?.Id
            };
        }

        /// <summary>The shop's registration data, as registered in PartnerStore ("info"); null for an unknown shop.</summary>
        public InfoModels AuthInfo(ParameterModels parameter)
        {
            return TrayShop.List<InfoModels>(parameter, "info").FirstOrDefault();
        }
    }
}
