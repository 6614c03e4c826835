// Stand-in for the client of Agendor's API (no Agendor server here): keeps the account's organisations in PartnerStore.
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class OrganizacaoService
    {
        private const string Tipo = "organizations";

        public OrganizacaoResultadoModel Adicionar(OrganizacaoAdicionarModel data)
        {
            var organizacao = AgendorConta.Conta.Adicionar(Tipo, new OrganizacaoModel
            {
                Id = PartnerStore.NextId(),
                Cnpj = Documento.Digitos(data.Cnpj)
            });

            return new OrganizacaoResultadoModel { Data = organizacao };
        }

        public OrganizacaoModel Obter(long id)
        {
            return AgendorConta.Conta.Listar<OrganizacaoModel>(Tipo).FirstOrDefault(x => x.Id == id);
        }

        public OrganizacaoRetornoListaModel Obter(OrganizacaoAdicionarModel filtro)
        {
            var cnpj = Documento.Digitos(filtro.Cnpj);

            return new OrganizacaoRetornoListaModel
            {
                Data = AgendorConta.Conta.Listar<OrganizacaoModel>(Tipo).Where(x => string.IsNullOrEmpty(cnpj) || x.Cnpj == cnpj).ToList()
            };
        }
    }
}
