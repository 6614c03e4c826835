// Stand-in for the client of Agendor's API (no Agendor server here): the account's products, as registered in PartnerStore (kind "products").
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class ProdutoService : ListaAgendorService<DatumProdutoModel>
    {
        public ProdutoService() : base("products")
        {
        }
    }
}
