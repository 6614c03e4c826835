// Stand-in for the client of Bis2Bis' API (no Bis2Bis server here): the shop's customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Bis2Bis.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Bis2Bis.Services
{
    /// <summary>
    /// A shop is known in PartnerStore as platform "Bis2Bis" with key "{Url}|{Username}|{ApiKey}"; its customers are
    /// the records of kind "customers" (no caller reads their fields, so any object will do).
    /// </summary>
    public class ClienteService
    {
        private const string Plataforma = "Bis2Bis";

        private static string Chave(TokenModel token) => token.Url + "|" + token.Username + "|" + token.ApiKey;

        public long TotalCustomer(TokenModel token) => PartnerStore.List<object>(Plataforma, Chave(token), "customers").Count;

        public bool ValidApi(TokenModel token) => PartnerStore.IsKnown(Plataforma, Chave(token));
    }
}
