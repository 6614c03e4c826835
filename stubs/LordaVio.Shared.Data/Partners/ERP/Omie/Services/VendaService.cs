// Stand-in for the client of Omie's API (no Omie server here): lists the sales orders kept in PartnerStore.
using LordaVio.Shared.Data.Partners.ERP.Omie.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Omie.Services
{
    public class VendaService
    {
        public VendaModels Listar(ClienteVendaHeaderModels model)
        {
            return new VendaModels { Pagina = model.Pagina, PedidoVendaProduto = OmieStore.Pagina<PedidoVendaOmieModels>(model, "orders") };
        }

        public bool ValidApi(string appKey, string appSecret)
        {
            return PartnerStore.IsKnown(OmieStore.Platform, OmieStore.Key(appKey, appSecret));
        }
    }
}
