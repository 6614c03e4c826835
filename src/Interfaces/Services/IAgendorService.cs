/*
 * Service contract for a partner API with add and query calls over Tarefa, Pessoa, Organizacao and
 * Negocio models, plus ObterDropDowns for selection data.
 */
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using LordaVio.Shared.Domain.Entities.Generico;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IAgendorService
    {
        TarefaResultadoModel AdicionarPorPessoa(TarefaAdicionarModel data, int pessoaId);
        TarefaResultadoModel AdicionarOrganizacao(TarefaAdicionarModel data, string organizacaoId);
        NegocioResultadoModel AdicionarNegocio(NegocioAdicionarModel data, string organizacaoId);
        /// <summary>
        /// Each id defaults to 0, so callers pass only the filters they need; how a 0 is treated is
        /// up to the implementation.
        /// </summary>
        IList<TarefaModel> Obter(int organizacaoId = 0, int pessoaId = 0, int negocioId = 0);
        IList<PessoaModel> Obter(PessoaAdicionarModel filtro);
        PessoaResultadoModel Adicionar(PessoaAdicionarModel data);
        OrganizacaoRetornoListaModel Obter(OrganizacaoAdicionarModel filtro);
        /// <summary>
        /// The combined add takes the store Guid, organization data and person data, while the task
        /// and deal arguments are optional and default to null.
        /// </summary>
        OrganizacaoResultadoModel Adicionar(System.Guid lojaId, OrganizacaoAdicionarModel data, PessoaAdicionarModel pessoa, TarefaAdicionarModel tarefa = null, NegocioAdicionarModel negocio = null);
        Agendor ObterDropDowns();
    }
}
