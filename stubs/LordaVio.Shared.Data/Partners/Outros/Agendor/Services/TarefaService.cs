// Stand-in for the client of Agendor's API (no Agendor server here): keeps the account's tasks in PartnerStore.
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class TarefaService
    {
        private const string Tipo = "tasks";

        /// <summary>The tasks of an organisation, a person and/or a deal (0 = any).</summary>
        public IList<TarefaModel> Obter(int organizacaoId = 0, int pessoaId = 0, int negocioId = 0)
        {
            return AgendorConta.Conta.Listar<TarefaModel>(Tipo)
                .Where(x => (organizacaoId == 0 || x.Organization == organizacaoId)
                         && (pessoaId == 0 || x.Person == pessoaId)
                         && (negocioId == 0 || x.Deal == negocioId))
                .ToList();
        }

        public TarefaResultadoModel AdicionarOrganizacao(TarefaAdicionarModel data, string organizacaoId)
        {
            return Adicionar(new TarefaModel { Text = data.Text, Organization = long.Parse(organizacaoId) });
        }

        public TarefaResultadoModel AdicionarPorPessoa(TarefaAdicionarModel data, int pessoaId)
        {
            return Adicionar(new TarefaModel { Text = data.Text, Person = pessoaId });
        }

        private static TarefaResultadoModel Adicionar(TarefaModel tarefa)
        {
            tarefa.Id = PartnerStore.NextId();
            return new TarefaResultadoModel { Data = AgendorConta.Conta.Adicionar(Tipo, tarefa) };
        }
    }
}
