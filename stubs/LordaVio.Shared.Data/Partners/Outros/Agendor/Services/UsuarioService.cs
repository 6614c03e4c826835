// Stand-in for the client of Agendor's API (no Agendor server here): the account's users, as registered in PartnerStore (kind "users").
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class UsuarioService : ListaAgendorService<DatumUsuarioMode>
    {
        public UsuarioService() : base("users")
        {
        }
    }
}
