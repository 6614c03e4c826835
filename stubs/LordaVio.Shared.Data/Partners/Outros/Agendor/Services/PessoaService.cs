// Stand-in for the client of Agendor's API (no Agendor server here): keeps the account's people in PartnerStore.
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class PessoaService
    {
        private const string Tipo = "people";

        public PessoaResultadoModel Adicionar(PessoaAdicionarModel data)
        {
            var pessoa = AgendorConta.Conta.Adicionar(Tipo, new PessoaModel
            {
                Id = PartnerStore.NextId(),
                Organization = data.Organization
            });

            return new PessoaResultadoModel { Data = pessoa };
        }

        public IList<PessoaModel> Obter(PessoaAdicionarModel filtro)
        {
            return AgendorConta.Conta.Listar<PessoaModel>(Tipo)
                .Where(x => filtro.Organization == null || x.Organization == filtro.Organization)
                .ToList();
        }
    }
}
