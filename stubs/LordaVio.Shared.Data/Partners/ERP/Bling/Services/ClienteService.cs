// Stand-in for the client of Bling's API (no Bling server here): lists the contacts kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Services
{
    public class ClienteService
    {
        public ClienteResultModels ClienteListarTodos(string apikey, int page)
        {
            // In this stub the pages of 100 are cut from PartnerStore's contacts; Bling is never
            // called.
            return Resultado(PartnerStore.Page(BlingStore.Contatos(apikey), page, BlingStore.PageSize));
        }

        public ClienteResultModels ClienteListarPor(string apikey, string cpfCnpj)
        {
            var documento = BlingStore.Digitos(cpfCnpj);
            return Resultado(BlingStore.Contatos(apikey).Where(x => documento != "" && BlingStore.Digitos(x.Cnpj) == documento));
        }

        private static ClienteResultModels Resultado(IEnumerable<ContatoClienteResultModels> contatos)
        {
            return new ClienteResultModels { Retorno = new RetornoClienteResultModels { Contatos = contatos.ToList() } };
        }
    }
}
