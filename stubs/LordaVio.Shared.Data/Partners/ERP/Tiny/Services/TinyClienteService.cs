// Stand-in for the client of Tiny's API (no Tiny server here): lists the contacts kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Tiny.Services
{
    public class TinyClienteService
    {
        public TinyClienteModels ListarTodos(string apikey, int page)
        {
            return Pagina(TinyStore.Contatos(apikey), page);
        }

        public TinyClienteModels ListarTodosAtivos(string apikey, int page)
        {
            // This stub filters PartnerStore's contacts in memory; Tiny is never called.
            return Pagina(TinyStore.Contatos(apikey).Where(x => x.Situacao == "A"), page);
        }

        private static TinyClienteModels Pagina(IEnumerable<ContatoDetalheTinyClienteModels> contatos, int page)
        {
            return new TinyClienteModels { Retorno = new RetornoTinyClienteModels { Contatos = PartnerStore.Page(contatos, page, TinyStore.PageSize) } };
        }
    }
}
