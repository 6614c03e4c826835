/*
 * Records loyalty point entries for a store (MembroPaiId) and a customer document, and works out
 * balances from those entries. Each earning method follows the same pipeline on the incoming
 * MotorDePonto: validate it, fill it through its Preencher* helpers, mark it active with a status
 * and type, build its key, and store it through the repository. When ComRetorno is set, the method
 * returns a result from Result, which reads the fresh balance through Saldo. The earning,
 * redemption and reversal methods catch every exception and return a failed MotorDePontoResult
 * carrying the exception text instead of throwing. Redemption and reversal store a new negative
 * entry rather than the request itself.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using StatusPontuacao = LordaVio.Shared.Packages.Common.Enums.SettingsEnum.StatusPontuacao;
using TipoPontucacao = LordaVio.Shared.Packages.Common.Enums.SettingsEnum.TipoPontucacao;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Holds no state of its own beyond the injected references below, so every balance is read
    /// from the repository at the moment it is needed.
    /// </summary>
    public class MotorDePontoService : IMotorDePontoService
    {
        /// <summary>
        /// Stores and queries point entries; every earning, redemption and reversal method here
        /// that succeeds ends in its Adicionar, and every balance comes from its Saldo.
        /// </summary>
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        /// <summary>
        /// Member lookups, either by store and document (ObterPor) or by document alone (Obter,
        /// used when ValidarMembro is set).
        /// </summary>
        private readonly IMembroClienteOldService _membroClienteService;
        /// <summary>
        /// Registry of removed members, checked before any other lookup in ObterMembroSaldo.
        /// </summary>
        private readonly IMembroClienteRemovidoService _membroClienteRemovidoService;
        /// <summary>
        /// Group memberships of a store, used to decide whether ObterMembroSaldo takes the TrayCorp
        /// path.
        /// </summary>
        private readonly IMembroGrupoRepository _membroGrupoRepository;
        /// <summary>
        /// Supplies the prize whose Pontos a redemption must cover.
        /// </summary>
        private readonly IPremioService _premioService;
        private readonly IConfiguracaoService _configuracaoService;
        /// <summary>
        /// Per-store survey settings whose Pontos and Periodo gate repeat survey scoring in
        /// DisponivelParaPontuar.
        /// </summary>
        private readonly IPerguntaNpsService _perguntaNpsService;
        private readonly IEmailService _emailService;
        private readonly ILojaOldService _lojaService;
        /// <summary>
        /// Per-store conversion rule (percentage, minimum, maximum) used by
        /// SaldoEmReaisDisponivelParaResgate.
        /// </summary>
        private readonly IPontosMaisDinheiroCheckoutService _pontosMaisDinheiroCheckoutService;

        /// <summary>
        /// Stores the references without null checks, so a missing dependency only surfaces when a
        /// method first uses it.
        /// </summary>
        public MotorDePontoService(IMotorDePontoRepository motorDePontoRepository, IMembroClienteOldService membroClienteService, IMembroClienteRemovidoService membroClienteRemovidoService,IMembroGrupoRepository membroGrupoRepository,IPremioService premioService,IConfiguracaoService configuracaoService, IPerguntaNpsService perguntaNpsService, IEmailService emailService, ILojaOldService lojaService, IPontosMaisDinheiroCheckoutService pontosMaisDinheiroCheckoutService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _membroClienteService = membroClienteService;
            _membroClienteRemovidoService = membroClienteRemovidoService;
            _membroGrupoRepository = membroGrupoRepository;
            _premioService = premioService;
            _configuracaoService = configuracaoService;
            _perguntaNpsService = perguntaNpsService;
            _emailService = emailService;
            _lojaService = lojaService;
            _pontosMaisDinheiroCheckoutService = pontosMaisDinheiroCheckoutService;
        }
        public IEnumerable<MotorDePonto> ListarClientesPorTipo(MotorDePonto request)
        {
            return _motorDePontoRepository.ListarClientesPorTipo(request);
        }

        private Dictionary<string, string> BalanceTrayCorp(string document, Guid storeId, MembroCliente member)
        {
            return null;
        }

        public IEnumerable<MotorDePonto> ListarIndicacoesPendentes()
        {
            return _motorDePontoRepository.ListarIndicacoesPendentes();
        }

        /// <summary>
        /// Delegates entirely to the repository; nothing in this class calls it, so callers must
        /// invoke it themselves.
        /// </summary>
        public void ExecutarAntesDoDisparoDeEmailDeSaldo()
        {
            _motorDePontoRepository.ExecutarAntesDoDisparoDeEmailDeSaldo();
        }
        /// <summary>
        /// Paging values are passed unchanged; the overload below narrows the same query to one
        /// store.
        /// </summary>
        public IEnumerable<MotorDePonto> ListarParaMigracao(long pagina, long totalPorPagina)
        {
            return _motorDePontoRepository.ListarParaMigracao(pagina, totalPorPagina);
        }
        public IEnumerable<MotorDePonto> ListarParaMigracao(Guid membroPaiId, long pagina, long totalPorPagina)
        {
            return _motorDePontoRepository.ListarParaMigracao(membroPaiId, pagina, totalPorPagina);
        }
        /// <summary>
        /// An empty MotorDePonto acts as the filter, and ToList forces the query to run here rather
        /// than when the caller enumerates.
        /// </summary>
        public IList<MotorDePonto> Listar()
        {
            return _motorDePontoRepository.Listar(new MotorDePonto()).ToList();
        }
        public IList<MotorDePonto> ListarTodosSemDetalhe(long pagina, long totalPorPagina, int tipo)
        {
            return _motorDePontoRepository.ListarTodosSemDetalhe(pagina, totalPorPagina, tipo).ToList();
        }

        /// <summary>
        /// Same paging and type arguments as ListarTodosSemDetalhe, also copied to a list before
        /// returning.
        /// </summary>
        public IList<MotorDePonto> ListarTodos(long pagina, long totalPorPagina, int tipo)
        {
            return _motorDePontoRepository.ListarTodos(pagina, totalPorPagina, tipo).ToList();
        }
        public MotorDePonto ObterPorChave(MotorDePonto request)
        {
            return _motorDePontoRepository.ObterPorChave(request);
        }

        public IList<MotorDePonto> ListarPor(MotorDePonto request)
        {
            return _motorDePontoRepository.ListarPor(request).ToList();
        }

        public IList<MotorDePonto> ListarPorMembroPaiId(MotorDePonto request)
        {
            return _motorDePontoRepository.ListarPorMembroPaiId(request).ToList();
        }

        /// <summary>
        /// Wraps the store id in a probe entity so it can reuse the entity-based overload above.
        /// </summary>
        public IList<MotorDePonto> ListarPorMembroPaiId(Guid request)
        {
            var obj = new MotorDePonto { MembroPaiId = request };
            return _motorDePontoRepository.ListarPorMembroPaiId(obj).ToList();
        }

        /// <summary>
        /// Sums the points stored under the customer's own document and, when the member record
        /// carries a valid company CNPJ, the points stored under that CNPJ too. For example, 120
        /// points on the CPF plus 80 on the linked CNPJ give a SaldoDePontoAtual of 200.
        /// </summary>
        public MotorDePontoResult Saldo(Guid membroPaiId, string documento)
        {
            // The document is passed through ToReplaceCpfCnpj before both the member lookup and
            // the balance query, so all three use the same form.
            documento = documento.ToReplaceCpfCnpj();

            #region Saldo do grupo

            var membroCliente = _membroClienteService.ObterPor(membroPaiId.ToString(), documento);
            // CnpjCompany is used as read, without ToReplaceCpfCnpj, unlike in ObterMembroSaldo; a
            // missing member or blank CNPJ leaves it null.
            var cnpj = membroCliente != null && !string.IsNullOrWhiteSpace(membroCliente.CnpjCompany) ? membroCliente.CnpjCompany : null;
            var obj = new MotorDePonto { MembroPaiId = membroPaiId, Documento = documento };
            var saldoPersonalCnpj = _motorDePontoRepository.Saldo(obj);
            // The company balance is added only when Util.IsCnpj accepts the value, so a member
            // without a company keeps just the personal balance.
            if (Util.IsCnpj(cnpj))
            {
                obj = new MotorDePonto { MembroPaiId = membroPaiId, Documento = cnpj };
                saldoPersonalCnpj += _motorDePontoRepository.Saldo(obj);
            }


            #endregion

            // PontosGanhos stays zero because this only reports a balance; the whole-number field
            // comes from Util.RemoveDecimal on the same sum.
            return new MotorDePontoResult
            {
                PontosGanhos = decimal.Zero,
                PontosSemCasaDecimal = decimal.Zero,
                SaldoDePontoAtual = saldoPersonalCnpj,
                SaldoDePontoAtualSemCasasDecimais = Util.RemoveDecimal(saldoPersonalCnpj)
            };
        }
        /// <summary>
        /// A null tipo is passed straight to the repository, which decides how to treat it.
        /// </summary>
        public IList<MotorDePonto> ListarHistorico(Guid membroPaiId, string tipo = null)
        {
            return _motorDePontoRepository.ListarHistorico(membroPaiId, tipo).ToList();
        }
        /// <summary>
        /// Builds the balance card for a member as string pairs, throwing rather than returning a
        /// failure result, so callers must handle exceptions.
        /// </summary>
        public Dictionary<string, string> ObterMembroSaldo(string document, Guid storeId)
        {
            #region Removido ou inativo

            // Checked before anything else, and it uses the same message as the not-found case
            // below, so a removed document and an unknown one look alike to the caller.
            var isRemovido = _membroClienteRemovidoService.JaCadastrado(storeId.ToString(), document);
            if (isRemovido)
                throw new Exception("Desculpe, CPF/CNPJ não encontrado, digite novamente.");

            #endregion

            // Loads the store's group memberships before the member, because an active TrayCorp
            // group sends the request down a separate branch.
            var membrosGrupo = _membroGrupoRepository.ListarPorMembroId(storeId);
            var member = _membroClienteService.ObterPor(storeId.ToString(), document);
            // This first lookup uses the document exactly as received, before normalization.
            if (member == null || string.IsNullOrWhiteSpace(member.Document))
                throw new Exception("Desculpe, CPF/CNPJ não encontrado, digite novamente.");

            // Only an active membership in the TrayCorp partner group counts; when one exists, the
            // rest of the method is skipped.
            if (membrosGrupo.Any(x => x.GrupoParceiroId == Settings.GrupoParceiroTrayCorpId && x.Ativo))
                return BalanceTrayCorp(document, storeId, member);

            // Normalization happens only after the TrayCorp branch, so that branch receives the
            // raw document.
            document = document.ToReplaceCpfCnpj();
            #region Saldo do grupo

            // A second lookup with the normalized document; it can differ from the first, which is
            // why it is null-checked again.
            var membroCliente = _membroClienteService.ObterPor(storeId.ToString(), document);
            var cnpj = membroCliente != null && !string.IsNullOrWhiteSpace(membroCliente.CnpjCompany) ? membroCliente.CnpjCompany.ToReplaceCpfCnpj() : null;

            #endregion

            // Falls back to Guid.Empty when the second lookup finds nothing; a found member's Id
            // is a string that must parse as a GUID, or Guid.Parse throws to the caller.
            var membroIdCorp = membroCliente == null ? Guid.Empty.ToString() : membroCliente.Id;
            var objMembroSaldo = _motorDePontoRepository.ListarMembroSaldo(document, storeId, Guid.Parse(membroIdCorp), cnpj);

            // The balance is sent as a whole number via Util.RemoveDecimal, and the coupon flag is
            // lowercased after conversion to text.
            return new Dictionary<string, string>()
            {
                { "name", membroCliente?.Firstname },
                { "pointsName", objMembroSaldo.NomePontos },
                { "balance", Util.RemoveDecimal(objMembroSaldo.Pontos).ToString() },
                { "awardsAlreadyAvailable", objMembroSaldo.PremiosJaDisponiveis.ToString() },
                { "awards", objMembroSaldo.Premios.ToString() },
                { "logo", objMembroSaldo.Logo },
                { "coupon", Util.ToLowerCase(objMembroSaldo.Cupons.ToString()) }
            };

        }
        public void AprovarOuReprovar(MotorDePonto request)
        {
            _motorDePontoRepository.AprovarOuReprovar(request);
        }

        /// <summary>
        /// Registration points: beyond the common pipeline, it fills registration points and
        /// descriptions and also the birthday-points data before storing.
        /// </summary>
        public MotorDePontoResult PontuarPorCadastro(MotorDePonto document)
        {
            try
            {
                // Any exception from validation or from a fill step below lands in the catch,
                // which turns it into a failed result.
                MotorDePontoValidation.ValidarParaPontuar(document);
                // Runs first in every earning path here, before the type-specific fills and
                // checks.
                document.PreencherListarPorDocumento(document);
                document.PreencherPontosPorCadastro(document);
                document.PreencherDescricaoLongaCadastro(document);
                document.PreencherDescricaoCurtaBemVindo(document);
                document.PreencherPontosFelizAniversario(document);
                document.PreencherListarLocalVenda(document);
                document.PreencherListarParceiro(document);
                document.PreencherListarTipoMoeda(document);
                // Registration entries are stored already active, approved and confirmed; no later
                // approval step is needed for them.
                document.Ativo = true;
                document.Aprovado = true;
                document.Status = StatusPontuacao.Confirmado;
                document.Tipo = TipoPontucacao.Cadastro;
                // The key is built only after the type, status and all fills are set, so every
                // field it might read is in place.
                document.PreencherChaveCadastro(document);
                _motorDePontoRepository.Adicionar(document);
                // Without ComRetorno the caller gets an empty result and no balance query is made.
                return !document.ComRetorno ? new MotorDePontoResult() :
                    Result(document.Pontos, (int)document.TipoMoeda, document.MembroPaiId, document.Documento, acumulo: true, comSaldo: document.ComRetorno);
            }
            catch (Exception ex)
            {
                // Failures always query the balance (comSaldo true) even when ComRetorno was
                // false, and report zero points with the exception message.
                return Result(decimal.Zero, (int)document.TipoMoeda, document.MembroPaiId, document.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Birthday points follow the same pipeline with birthday-specific points, descriptions and
        /// key.
        /// </summary>
        public MotorDePontoResult PontuarPorAniversario(MotorDePonto document)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(document);
                document.PreencherListarPorDocumento(document);
                document.PreencherPontosFelizAniversario(document);
                document.PreencherDescricaoLongaAniversario(document);
                document.PreencherDescricaoCurtaFelizAniversario(document);
                document.PreencherListarLocalVenda(document);
                document.PreencherListarParceiro(document);
                document.PreencherListarTipoMoeda(document);
                document.Ativo = true;
                document.Aprovado = true;
                document.Status = StatusPontuacao.Confirmado;
                document.Tipo = TipoPontucacao.Aniversario;
                document.PreencherChaveAniversario(document);
                // When ValidarMembro is set, the document must match a member; the check comes
                // after the key is built but before the insert, so a failure stores nothing.
                if (document.ValidarMembro && _membroClienteService.Obter(document.Documento) == null)
                    throw new Exception("Nenhum registro encontrado.");
                _motorDePontoRepository.Adicionar(document);
                return !document.ComRetorno ? new MotorDePontoResult() :
                    Result(document.Pontos, (int)document.TipoMoeda, document.MembroPaiId, document.Documento, acumulo: true, comSaldo: document.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)document.TipoMoeda, document.MembroPaiId, document.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Purchase points: the request must already hold its points and configuration, since no
        /// points fill step runs here.
        /// </summary>
        public MotorDePontoResult PontuarPorCompra(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                // Checked after PreencherListarPorDocumento has run, so a configuration set by
                // that step also counts.
                if (request.Configuracao == null)
                    throw new Exception("Desculpe, campanha não configurada.");
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Compra;
                // Unlike the birthday path, the member check here runs before the key is built;
                // either way nothing is stored on failure.
                if (request.ValidarMembro && _membroClienteService.Obter(request.Documento) == null)
                    throw new Exception("Nenhum registro encontrado.");
                request.PreencherChaveCompra(request);
                _motorDePontoRepository.Adicionar(request);
                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Coupon points: a blank Cupom is rejected before any other field is filled.
        /// </summary>
        public MotorDePontoResult PontuarPorEnvioDeCupom(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                if (string.IsNullOrWhiteSpace(request.Cupom))
                    throw new Exception("Desculpe esse cupom não foi encontrado ou está inativo.");
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Cupom;
                request.PreencherChaveCupom(request);
                _motorDePontoRepository.Adicionar(request);
                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Referral points: the friend's contact in DadoIndicacao is required.
        /// </summary>
        public MotorDePontoResult PontuarPorIndicacao(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                if (string.IsNullOrWhiteSpace(request.DadoIndicacao))
                    throw new Exception("Nenhum e-mail e/ou whats encontrado, informe o contato do seu amigo(a).");
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                // This is the only earning path here that stores its entry with Aprovado false,
                // although its status is still Confirmado.
                request.Aprovado = false;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Indicacao;

                request.PreencherChaveIndicacao(request);
                _motorDePontoRepository.Adicionar(request);
                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Survey points: requires a RespostaId and enforces a waiting period between scored
        /// answers per store and document.
        /// </summary>
        public MotorDePontoResult PontuarPorPesquisa(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                if (string.IsNullOrWhiteSpace(request.RespostaId))
                    throw new Exception("Desculpe não encontramos esta resposta.");
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Pesquisa;
                request.PreencherChavePesquisa(request);
                // A repeat answer inside the period returns a failed result without storing
                // anything; unlike the catch below, this path queries the balance only when
                // ComRetorno is set.
                if (!DisponivelParaPontuar(request))
                    return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: new Exception("Você já respondeu a esta pergunta, por favor aguarde um novo período."), comSaldo: request.ComRetorno);
                _motorDePontoRepository.Adicionar(request);

                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Photo points use the common pipeline with no extra input check.
        /// </summary>
        public MotorDePontoResult PontuarPorEnvioDeFoto(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Foto;
                request.PreencherChaveFoto(request);
                _motorDePontoRepository.Adicionar(request);

                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        /// <summary>
        /// Testimonial points use the same steps as the photo path, differing only in type and key.
        /// </summary>
        public MotorDePontoResult PontuarPorEnvioDeDepoimento(MotorDePonto request)
        {
            try
            {
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Confirmado;
                request.Tipo = TipoPontucacao.Depoimento;
                request.PreencherChaveDepoimento(request);
                _motorDePontoRepository.Adicionar(request);

                return !request.ComRetorno ? new MotorDePontoResult() :
                    Result(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, comSaldo: request.ComRetorno);

            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: true, exception: ex, comSaldo: true);
            }
        }

        public MotorDePontoResult PontuarPorEnvioDeVideo(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorFacebook(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorInstagram(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorNewsletter(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorTipoPagamento(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorProdutoEspecifico(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorNivel(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorCarrinhoAbandonado(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        public MotorDePontoResult PontuarPorAniversarioCadastro(MotorDePonto request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decides whether a survey answer may be scored now. If the store's survey Pontos is zero
        /// or less, or the document has no earlier survey entry, it allows it. Otherwise the last
        /// entry must be older than Periodo days: with Periodo 30, an entry 31 days old passes (31
        /// &gt; 30), but one exactly 30 days old does not.
        /// </summary>
        private bool DisponivelParaPontuar(MotorDePonto obj)
        {
            // Reads the current time once, in Brasília time as the helper name states, so the
            // comparison below uses one instant.
            var hoje = Util.DataHoraBrasilia;
            var intervalo = _perguntaNpsService.ListarPor(obj.MembroPaiId);
            if (intervalo.Pontos <= decimal.Zero)
                return true;
            var ultimosPontosRegistradosPormembro = UltimaPontuacaoPor(obj.MembroPaiId, obj.Documento, (int)TipoPontucacao.Pesquisa);
            // An empty Chave on the returned entry is treated as no earlier survey score.
            if (string.IsNullOrWhiteSpace(ultimosPontosRegistradosPormembro.Chave))
                return true;
            return ultimosPontosRegistradosPormembro.DataCadastro.TotalDays(hoje) > intervalo.Periodo;
        }

        /// <summary>
        /// Builds a probe entity with store, document and type, and asks the repository for the
        /// most recent matching entry.
        /// </summary>
        private MotorDePonto UltimaPontuacaoPor(Guid membroPaiId, string documento, int tipo)
        {
            var obj = new MotorDePonto { MembroPaiId = membroPaiId, Documento = documento, Tipo = (TipoPontucacao)tipo };
            return _motorDePontoRepository.UltimaPontuacaoPor(obj);
        }

        /// <summary>
        /// Builds the response for every earning, redemption and reversal path. When comSaldo is
        /// false it skips the balance query, leaving the balance fields at their defaults;
        /// otherwise it reads them through Saldo.
        /// </summary>
        private MotorDePontoResult Result(decimal pontos, int tipoMoeda, Guid membroPaiId, string documento, bool acumulo = true, string mensagem = null, Exception exception = null, string codigoCupom = null, string premioId = null, bool comSaldo = true)
        {
            var saldo = !comSaldo ? new MotorDePontoResult { PontosGanhos = pontos } : Saldo(membroPaiId, documento);
            // The message precedence is: the exception text if there is an exception, else the
            // congratulation text with whole points when acumulo is true, else the generic success
            // text. Sucesso is true exactly when no exception was passed.
            return new MotorDePontoResult
            {
                CodigoCupom = !string.IsNullOrWhiteSpace(codigoCupom) ? codigoCupom : null,
                PremioId = !string.IsNullOrWhiteSpace(premioId) ? premioId : null,
                Sucesso = exception == null,
                Mensagem = exception != null ? exception.Message : acumulo ? Settings.ParabensPontosParaResgate(Util.RemoveDecimal(pontos), "pts") : Settings.TransacaoEfetuadoComSucesso,
                PontosGanhos = pontos,
                SaldoDePontoAtual = saldo.SaldoDePontoAtual,
                SaldoDePontoAtualSemCasasDecimais = saldo.SaldoDePontoAtualSemCasasDecimais,
                PontosSemCasaDecimal = Util.RemoveDecimal(pontos)
            };
        }

        /// <summary>
        /// Redeems a prize by storing a negative pending entry. For a balance of 600 and a
        /// 500-point prize, it stores -500 and returns a success result. A balance of 400 is
        /// rejected by the second check, and a balance of 0 by the first.
        /// </summary>
        public MotorDePontoResult Resgatar(MotorDePonto request)
        {
            try
            {
                // Uses the redemption validator rather than the earning one; whatever it throws is
                // caught below.
                MotorDePontoValidation.ValidarParaResgatar(request);
                request.PreencherListarPorDocumento(request);

                var saldo = Saldo(request.MembroPaiId, request.Documento);
                // An empty or negative balance is rejected before the prize is even loaded; the
                // message language follows RManagerLang.IsUsa on the request language.
                if (saldo.SaldoDePontoAtual <= decimal.Zero)
                    throw new Exception(RManagerLang.IsUsa(request.Language) ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon." : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
                // PremioId.Value throws when no prize id was given, and that exception is also
                // turned into a failed result by the catch.
                var premio = _premioService.ObterId(new Entities.SqlServer.Premio { Id = request.PremioId.Value });
                if (premio == null)
                    throw new Exception("Nenhum prêmio encontrado.");
                if (premio.Pontos > saldo.SaldoDePontoAtual)
                    throw new Exception(RManagerLang.IsUsa(request.Language) ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon." : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
                // These pairs are serialized to JSON and then Base64 to form the entry key; the
                // timestamp down to the second makes keys for the same prize and document differ
                // over time.
                var obj = new Dictionary<string, string>(0);
                obj.Add("type", TipoPontucacao.Resgate.ToString());
                obj.Add("storeId", request.MembroPaiId.ToString());
                obj.Add("document", request.Documento);
                obj.Add("awardId", request.PremioId.Value.ToString());
                obj.Add("awardPoints", premio.Pontos.ToString());
                obj.Add("awardName", premio.Nome);
                obj.Add("currentBalance", saldo.ToString());
                obj.Add("coupon", request.CodigoCupom);
                obj.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

                // A fresh entity is stored instead of the request, so only the listed fields reach
                // the repository; the status is Pendente while the type is Resgate.
                var item = new MotorDePonto
                {
                    Documento = request.Documento,
                    Aprovado = true,
                    Chave = Util.ToBase64(JsonConvert.SerializeObject(obj)),
                    Ativo = true,
                    DetalheVenda = request.DetalheVenda,
                    ValorReais = decimal.Zero,
                    ResponsavelCadastro = request.ResponsavelCadastro,
                    DescricaoCurta = premio.Nome,
                    DescricaoLonga = RManagerLang.Resgate(premio.Language, premio.Nome, request.CodigoCupom, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), request.ResponsavelCadastro, request.LocalVenda.ToString()),
                    Pontos = -premio.Pontos,
                    MembroPaiId = request.MembroPaiId,
                    Parceiro = request.Parceiro,
                    Status = StatusPontuacao.Pendente,
                    Tipo = TipoPontucacao.Resgate,
                    TipoMoeda = request.TipoMoeda,
                    LocalVenda = request.LocalVenda
                };
                _motorDePontoRepository.Adicionar(item);
                // The result reports the negative amount as PontosGanhos, and the balance is read
                // only after the insert.
                return Result(item.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: false);
            }
            catch (Exception ex)
            {
                // Failures use acumulo false and the default comSaldo true, so they still carry
                // the current balance.
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: false, exception: ex);
            }
        }

        /// <summary>
        /// Reverses points by storing an entry with the negated request points and status
        /// Cancelado. For request.Pontos 200, it stores -200 and reports 200 back in the result.
        /// </summary>
        public MotorDePontoResult Estornar(MotorDePonto request)
        {
            try
            {
                // Validation uses the earning validator, so a reversal request must pass the same
                // checks as an earning one.
                MotorDePontoValidation.ValidarParaPontuar(request);
                request.PreencherListarPorDocumento(request);
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = StatusPontuacao.Cancelado;
                request.Tipo = TipoPontucacao.Estorno;
                // When ValidarMembro is set, an unknown document aborts before the key is built or
                // anything is stored.
                if (request.ValidarMembro && _membroClienteService.Obter(request.Documento) == null)
                    throw new Exception("Nenhum registro encontrado.");

                // The key records the stored (negated) points and a timestamp, serialized and
                // Base64-encoded the same way as in Resgatar.
                var obj = new Dictionary<string, string>(0);
                obj.Add("type", TipoPontucacao.Estorno.ToString());
                obj.Add("storeId", request.MembroPaiId.ToString());
                obj.Add("document", request.Documento);
                obj.Add("points", (-request.Pontos).ToString());
                obj.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

                // Unlike Resgatar, this keeps the request's PremioId and DescricaoCurta on the new
                // entry.
                var item = new MotorDePonto
                {
                    Documento = request.Documento,
                    Aprovado = true,
                    Chave = Util.ToBase64(JsonConvert.SerializeObject(obj)),
                    Ativo = true,
                    DetalheVenda = request.DetalheVenda,
                    ValorReais = decimal.Zero,
                    ResponsavelCadastro = request.ResponsavelCadastro,
                    DescricaoCurta = request.DescricaoCurta,
                    DescricaoLonga = RManagerLang.Estorno(request.Language, request.DescricaoCurta, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), request.ResponsavelCadastro, request.LocalVenda.ToString()),
                    Pontos = -request.Pontos,
                    MembroPaiId = request.MembroPaiId,
                    PremioId = request.PremioId,
                    Parceiro = request.Parceiro,
                    Status = StatusPontuacao.Cancelado,
                    Tipo = TipoPontucacao.Estorno,
                    TipoMoeda = request.TipoMoeda,
                    LocalVenda = request.LocalVenda
                };
                _motorDePontoRepository.Adicionar(item);
                // Negating again turns the stored -200 back into 200 for PontosGanhos; acumulo
                // false selects the generic success message.
                return Result(-item.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: false);
            }
            catch (Exception ex)
            {
                return Result(decimal.Zero, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, acumulo: false, exception: ex);
            }
        }

        public void EnvioEmailResgate(string premioNome, string primeiroNome, string email, Guid membroPaiId, string emailLoja)
        {
        }

        /// <summary>
        /// Computes how much money the balance can be converted into under the store's rule, and
        /// how many points that costs. It throws instead of returning a failed result.
        /// </summary>
        public MotorDePontoResult SaldoEmReaisDisponivelParaResgate(Guid membroPaiId, string cpf)
        {
            // A blank CPF or CNPJ becomes null and is rejected before any lookup.
            cpf = string.IsNullOrWhiteSpace(cpf) ? null : cpf.ToReplaceCpfCnpj();
            if (string.IsNullOrWhiteSpace(cpf))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            var configuracao = _pontosMaisDinheiroCheckoutService.ListarPor(membroPaiId);
            // A missing rule or a zero percentage means no conversion is possible yet.
            if (configuracao == null || configuracao.PorcentagemConversao == decimal.Zero)
                throw new Exception("Desculpe, estamos definindo a regra, tente novamente mais tarde.");
            // Uses the combined personal and company balance from Saldo; the returned object is
            // filled further and is the one handed back.
            var saldo = Saldo(membroPaiId, cpf);
            if (saldo == null || saldo.SaldoDePontoAtual <= decimal.Zero)
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente novamente em sua próxima compra.");
            // The percentage is stored as a whole number: 10 becomes 0.10, so a balance of 1000
            // points allows 100 in money.
            var pentagem = configuracao.PorcentagemConversao / 100;
            var valorMaximoPermitido = saldo.SaldoDePontoAtual * pentagem;

            // By default, converting the full allowed amount spends the whole balance, as a whole
            // number.
            saldo.PontosNecessarios = Util.RemoveDecimal(saldo.SaldoDePontoAtual);
            // A positive ValorMinimo above the allowed amount rejects the request; with a minimum
            // of 150 and 100 allowed, it fails. A zero minimum disables the check.
            if (configuracao.ValorMinimo > decimal.Zero && configuracao.ValorMinimo > valorMaximoPermitido)
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente novamente em sua próxima compra.");
            // A positive ValorMaximo caps the amount and scales the points down proportionally:
            // with 100 allowed and a maximum of 50, the adjusted percentage is 100 - (50/100)*100
            // = 50, so the points needed are 1000 - 1000*0.5 = 500.
            if (configuracao.ValorMaximo > decimal.Zero && valorMaximoPermitido > configuracao.ValorMaximo)
            {
                var pentagemJusta = 100 - (configuracao.ValorMaximo / valorMaximoPermitido) * 100;
                valorMaximoPermitido = configuracao.ValorMaximo;
                saldo.PontosNecessarios = Util.RemoveDecimal(saldo.SaldoDePontoAtual - (saldo.SaldoDePontoAtual * (pentagemJusta / 100)));
            }
            // The money value is set through AdicionarCasaDecimal(2) after any cap has been
            // applied.
            saldo.SaldoEmDinheiroDisponivel = valorMaximoPermitido.AdicionarCasaDecimal(2);
            return saldo;
        }

        public MotorDePontoResult ResgatarValorEmReais(MotorDePontoResgatarReais obj)
        {
            throw new NotSupportedException("não implementado");
        }
    }
}
