// Stand-in for the client of Agendor's API (no Agendor server here): one of the account's lookup lists, as registered in PartnerStore.
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public abstract class ListaAgendorService<T>
    {
        private readonly string _tipo;

        protected ListaAgendorService(string tipo)
        {
            _tipo = tipo;
        }

        public RetornoListaModel<T> Obter()
        {
            return new RetornoListaModel<T> { Data = AgendorConta.Conta.Listar<T>(_tipo) };
        }
    }
}
