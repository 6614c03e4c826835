/*
 * Fronts the Agendor partner services. Most methods pass straight through to the person,
 * organization, task and deal services, and ObterDropDowns gathers the lookup lists into one
 * object. The one composed flow is Adicionar for an organization: it links a store to an Agendor
 * organization id, creating the organization and its person when no CNPJ match exists. It then
 * re-reads the store's id and uses it to attach an optional task and deal. The store record behind
 * _lojaService is the shared state that carries that id between steps.
 */
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
using LordaVio.Shared.Data.Partners.Outros.Agendor.Services;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class AgendorService : IAgendorService
    {
        private readonly OrganizacaoService _organizacaoService;
        private readonly PessoaService _pessoaService;
        private readonly TarefaService _tarefaService;
        private readonly UsuarioService _usuarioService;
        private readonly MetricaService _metricaService;
        private readonly SetorService _setorService;
        private readonly ILojaOldService _lojaService;
        private readonly NegocioService _negocioService;
        private readonly ProdutoService _produtoService;
        private readonly OrigemService _origemService;
        public AgendorService(
            OrganizacaoService organizacaoService,
            OrigemService origemService,
            PessoaService pessoaService,
            TarefaService tarefaService,
            UsuarioService usuarioService,
            MetricaService metricaService,
            SetorService setorService,
            ILojaOldService lojaService,
            NegocioService negocioService,
            ProdutoService produtoService
        )
        {
            _organizacaoService = organizacaoService;
            _pessoaService = pessoaService;
            _tarefaService = tarefaService;
            _setorService = setorService;
            _usuarioService = usuarioService;
            _metricaService = metricaService;
            _lojaService = lojaService;
            _negocioService = negocioService;
            _produtoService = produtoService;
            _origemService = origemService;
        }


        #region Dropdowns
        /// <summary>
        /// Only the user lookup is null-guarded: a null result leaves Usuarios null, while a null
        /// result from any other service throws when Data is read.
        /// </summary>
        public Agendor ObterDropDowns()
        {
            return new Agendor()
            {
                Usuarios = _usuarioService.Obter()?.Data,
                Setores = _setorService.Obter().Data,
                Metricas = _metricaService.Obter().Data,
                Produtos = _produtoService.Obter().Data,
                Origens = _origemService.Obter().Data
            };
        }
        #endregion

        #region Pessoa
        public PessoaResultadoModel Adicionar(PessoaAdicionarModel data)
        {
            return _pessoaService.Adicionar(data);
        }
        #endregion

        public IList<PessoaModel> Obter(PessoaAdicionarModel filtro)
        {
            return _pessoaService.Obter(filtro);
        }

        #region Organizações
        public OrganizacaoModel ObterOrganizacao(long id)
        {
            return _organizacaoService.Obter(id);
        }

        public OrganizacaoRetornoListaModel Obter(OrganizacaoAdicionarModel filtro)
        {
            return _organizacaoService.Obter(filtro);
        }

        /// <summary>
        /// Returns the created organization result only when a new organization is made here; if
        /// the store already has an id, or a CNPJ match is found, the returned model is the empty
        /// one created below.
        /// </summary>
        public OrganizacaoResultadoModel Adicionar(System.Guid lojaId, OrganizacaoAdicionarModel data, PessoaAdicionarModel pessoa, TarefaAdicionarModel tarefa = null, NegocioAdicionarModel negocio = null)
        {
            var loja = _lojaService.ObterAgendorPorId(lojaId);

            OrganizacaoResultadoModel organização = new OrganizacaoResultadoModel();

            // Matching and creation run only for a store with no Agendor id yet; a store already
            // linked goes straight to the task and deal steps.
            if (string.IsNullOrEmpty(loja.IdAgendor))
            {
                var organizacaoExistente = _organizacaoService.Obter(new OrganizacaoAdicionarModel()
                {
                    Cnpj = Util.ToReplaceCpfCnpj(data.Cnpj)
                });

                // The search result is narrowed again to an exact match on the normalized CNPJ; a
                // null search result also yields null here and leads to creation.
                var datum = organizacaoExistente?.Data.FirstOrDefault(x => x.Cnpj == Util.ToReplaceCpfCnpj(data.Cnpj));

                if (datum == null)
                {
                    // The new organization's id is set on the person before it is saved, and then
                    // stored on the store, so both point at the same organization.
                    organização = _organizacaoService.Adicionar(data);

                    pessoa.Organization = organização.Data.Id;
                    _pessoaService.Adicionar(pessoa);

                    _lojaService.AtualizarIdAgendor(organização.Data.Id.ToString(), lojaId);
                }
                else _lojaService.AtualizarIdAgendor(datum.Id.ToString(), lojaId);
            }

            // The id is read back from the store rather than taken from the branches above, so it
            // covers all three cases: already linked, matched, or just created.
            var idAgendor = _lojaService.ObterAgendorPorId(lojaId).IdAgendor;

            // Task and deal are optional: each is sent only when present with non-empty text or
            // title.
            if (!string.IsNullOrEmpty(tarefa?.Text))
                AdicionarOrganizacao(tarefa, idAgendor);

            if (!string.IsNullOrEmpty(negocio?.Title))
                AdicionarNegocio(negocio, idAgendor);

            return organização;
        }
        #endregion

        #region Tarefa
        public IList<TarefaModel> Obter(int organizacaoId = 0, int pessoaId = 0, int negocioId = 0)
        {
            return _tarefaService.Obter(organizacaoId, pessoaId, negocioId);
        }
        #endregion

        #region Negócio
        public NegocioResultadoModel AdicionarNegocio(NegocioAdicionarModel data, string organizacaoId)
        {
            return _negocioService.Adicionar(organizacaoId, data);
        }
        #endregion

        #region Tarefa
        /// <summary>
        /// Adds a task under the given organization id string, the form Adicionar passes after
        /// reading it from the store.
        /// </summary>
        public TarefaResultadoModel AdicionarOrganizacao(TarefaAdicionarModel data, string organizacaoId)
        {
            return _tarefaService.AdicionarOrganizacao(data, organizacaoId);
        }

        public TarefaResultadoModel AdicionarPorPessoa(TarefaAdicionarModel data, int pessoaId)
        {
            return _tarefaService.AdicionarPorPessoa(data, pessoaId);
        }
        #endregion
    }
}
