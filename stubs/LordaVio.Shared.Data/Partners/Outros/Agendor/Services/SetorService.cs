// Stand-in for the client of Agendor's API (no Agendor server here): the account's sectors, as registered in PartnerStore (kind "sectors").
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class SetorService : ListaAgendorService<DatumSetorMode>
    {
        public SetorService() : base("sectors")
        {
        }
    }
}
