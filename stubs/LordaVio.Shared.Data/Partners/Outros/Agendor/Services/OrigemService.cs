// Stand-in for the client of Agendor's API (no Agendor server here): the account's origins, as registered in PartnerStore (kind "origins").
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class OrigemService : ListaAgendorService<DatumOrigemModel>
    {
        public OrigemService() : base("origins")
        {
        }
    }
}
