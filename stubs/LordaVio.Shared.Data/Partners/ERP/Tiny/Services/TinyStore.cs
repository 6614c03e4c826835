// Stand-in for the client of Tiny's API (no Tiny server here): the one place where Tiny's data is read from PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Tiny.Services
{
    /// <summary>A Tiny account is known by its api token; its lists come in pages of 100, as Tiny's API gives them.</summary>
    internal static class TinyStore
    {
        internal const string Platform = "Tiny";
        internal const int PageSize = 100;

        internal static List<ContatoDetalheTinyClienteModels> Contatos(string apikey)
            => PartnerStore.List<ContatoDetalheTinyClienteModels>(Platform, apikey, "customers");

        internal static List<PedidoTinyModels> Pedidos(string apikey)
            => PartnerStore.List<PedidoTinyModels>(Platform, apikey, "orders");
    }
}
