// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): checks a shop's keys against PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class AuthService
    {
        /// <summary>True only for a shop PartnerStore knows with that store id and token.</summary>
        public bool ValidApi(string storeId, string token)
        {
            return PartnerStore.IsKnown(NuvemShopShop.Platform, NuvemShopShop.Key(storeId, token));
        }

        /// <summary>
        /// Exchanges a shop's one-time code for its token: the authorization registered for the app (client id and secret)
        /// with that code, which is then spent; null when there is none.
        /// </summary>
        public AuthorizeModels AuthAuthorize(string code, string clientId, string clientSecret)
        {
            const string kind = "authorizations";
            var authorization = NuvemShopShop.List<AuthorizeModels>(clientId, clientSecret, kind).FirstOrDefault(a => a.Code == code);
            if (authorization != null)
                PartnerStore.Remove<AuthorizeModels>(NuvemShopShop.Platform, NuvemShopShop.Key(clientId, clientSecret), kind, a => a == authorization);
            return authorization;
        }

        /// <summary>The shop's data, as registered in PartnerStore ("store"); null for an unknown shop.</summary>
        public StoreModels AuthStore(string storeId, string token)
        {
            return NuvemShopShop.List<StoreModels>(storeId, token, "store").FirstOrDefault();
        }
    }
}
