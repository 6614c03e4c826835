// Stand-in for the client of Bling's API (no Bling server here): the one place where Bling's data is read from PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Services
{
    /// <summary>A Bling account is known by its api key; its lists come in pages of 100, as Bling's API gives them.</summary>
    internal static class BlingStore
    {
        internal const string Platform = "Bling";
        internal const int PageSize = 100;

        internal static List<ContatoClienteResultModels> Contatos(string apikey)
            => PartnerStore.List<ContatoClienteResultModels>(Platform, apikey, "customers");

        internal static List<DetalhePedido> Pedidos(string apikey)
            => PartnerStore.List<DetalhePedido>(Platform, apikey, "orders");

        internal static string Digitos(string valor)
            => new string((valor ?? "").Where(char.IsDigit).ToArray());
    }
}
