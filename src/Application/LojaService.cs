/*
 * Manages store accounts: logging in with JWT tokens, looking up and listing stores, registering
 * stores from partner platforms, updating account data and passwords, password reset, and copying
 * stores from the SQL Server repository into PostgreSQL. Most reads and writes go through the
 * PostgreSQL repository _lojaRepository. Every token response is built by AutenticacaoResponse,
 * which calls GerarToken and JwtHelper. The partner registration methods share one sequence:
 * capture whether the username already exists, validate the key, normalize documents, build and
 * fill the entity, validate, insert, upsert the integration, ensure the app entry and regulation
 * detail, then publish a queue message. Password reset starts in RecuperarSenha, which issues a
 * token, and ends in AtualizarSenhaPorToken, which consumes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using ILojaService = LordaVio.Shared.Domain.Interfaces.Application.ILojaService;
using IMeusAplicativosService = LordaVio.Shared.Domain.Interfaces.Application.IMeusAplicativosService;
using IPremioService = LordaVio.Shared.Domain.Interfaces.Application.IPremioService;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using ILojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository;
using ISqlLojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Sql.ILojaRepository;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Application service for store accounts. CreateResponse, UsuarioInterno, _version,
    /// _fileSetings and _cdnsClient are used here but not declared in this class, so they come from
    /// BaseService.
    /// </summary>
    public class LojaService : BaseService, ILojaService
    {
        private readonly IMeusAplicativosService _meusAplicativosService;
        /// <summary>
        /// PostgreSQL store repository, aliased as ILojaRepository. Nearly every lookup, insert and
        /// update in this class goes through it.
        /// </summary>
        private readonly ILojaRepository _lojaRepository;
        private readonly IRegrasService _regrasService;
        private readonly IPremioService _premioService;
        private readonly ILojaQuizService _lojaQuizService;
        /// <summary>
        /// Created in the constructor rather than injected. It issues tokens in GerarToken and
        /// checks them in ValidarAcesso and ObterLojaId, and its _diasParaExpirar field also drives
        /// ExpiresIn in the login response.
        /// </summary>
        private readonly JwtHelper _jwtHelper;
        private readonly ITrayParceiroService _trayParceiroService;
        /// <summary>
        /// One login implementation per application. Login uses the first entry whose Aplicativo
        /// equals the requested number.
        /// </summary>
        private readonly IEnumerable<ILojaAplicativoService> _lojaParceiroService;
        /// <summary>
        /// SQL Server store repository, aliased as ISqlLojaRepository. Only MigrarCliente reads
        /// from it, as the source of the copy.
        /// </summary>
        private readonly ISqlLojaRepository _lojaSqlRepository;
        private readonly ILojaDetalheService _lojaDetalheService;
        /// <summary>
        /// Issues, checks and invalidates password-reset tokens for RecuperarSenha and
        /// AtualizarSenhaPorToken.
        /// </summary>
        private readonly ILojaRecuperarSenhaService _lojaRecuperarSenhaService;
        /// <summary>
        /// Builds connection settings, opens connections and publishes the registration messages
        /// sent at the end of each registration flow.
        /// </summary>
        private readonly IRabbitMqService _rabbitMqService;
        private readonly ITemplateEmailRepository _templateEmailRepository;
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;
        private readonly IPreparaEmailService _preparaEmailService;
        /// <summary>
        /// Holds the per-store partner integration. Each partner registration looks the integration
        /// up here, then passes a view model to the matching method: Dooca, TrayCommerce, NuvemShop
        /// or BwCenter.
        /// </summary>
        private readonly IIntegracaoService _integracaoService;

        /// <summary>
        /// Assigns every injected dependency to its field by name. The parameter order differs from
        /// the field order, so adding a dependency takes both a new parameter and an assignment
        /// here.
        /// </summary>
        public LojaService(ILojaRepository lojaRepository,
            ILojaRecuperarSenhaService lojaRecuperarSenhaService,
            IIntegracaoService integracaoService,
            IEnumerable<ILojaAplicativoService> lojaParceiroService,
            ISqlLojaRepository lojaSqlRepository,
            IMeusAplicativosService meusAplicativosService,
            ILojaDetalheService lojaDetalheService,
            ITemplateEmailRepository templateEmailRepository,
            ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository,
            IPreparaEmailService preparaEmailService,
            ILojaQuizService lojaQuizService,
            IPremioService premioService,
            IRegrasService regrasService,
            ITrayParceiroService trayParceiroService,
            IRabbitMqService rabbitMqService)
        {
            _lojaRepository = lojaRepository;
            _jwtHelper = new JwtHelper();
            _templateEmailRepository = templateEmailRepository;
            _lojaParceiroService = lojaParceiroService;
            _lojaSqlRepository = lojaSqlRepository;
            _integracaoService = integracaoService;
            _meusAplicativosService = meusAplicativosService;
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
            _lojaDetalheService = lojaDetalheService;
            _lojaRecuperarSenhaService = lojaRecuperarSenhaService;
            _preparaEmailService = preparaEmailService;
            _regrasService = regrasService;
            _lojaQuizService = lojaQuizService;
            _premioService = premioService;
            _trayParceiroService = trayParceiroService;
            _rabbitMqService = rabbitMqService;
        }

        /// <summary>
        /// Returns true when the PostgreSQL repository already holds an account for the given
        /// username. The value is passed as given, unlike ObterPorUsuario, which lowercases it
        /// first. The registration methods call this before their own insert, so the result
        /// describes the state before the new row exists.
        /// </summary>
        private bool ValidarSeEmailJaCadastrado(string email)
        {
            var lojaPostgreSql = _lojaRepository.ObterPorUsuario(email);
            return lojaPostgreSql != null;
        }

        public IEnumerable<LojaPostgreSql> ListarPorPeriodo(LojaFiltro obj)
        {
            return _lojaRepository.ListarPorPeriodo(obj);
        }

        /// <summary>
        /// Normalizes the CPF/CNPJ with ToReplaceCpfCnpj so the repository gets the same form
        /// stored at registration. The overload below does the same without the active filter.
        /// </summary>
        public IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj, bool ativo)
        {
            return _lojaRepository.ListarPorCpfCnpj(cpfCnpj.ToReplaceCpfCnpj(), ativo);
        }

        public IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj)
        {
            return _lojaRepository.ListarPorCpfCnpj(cpfCnpj.ToReplaceCpfCnpj());
        }

        /// <summary>
        /// Builds the dashboard summary of a store's program setup from three sources: the
        /// PainelLojista rules, the quiz of Type 1 and the prize summary. All three queries run
        /// before the rules check, so a store without rules still triggers the quiz and prize
        /// lookups before the exception.
        /// </summary>
        public ConfiguracaoResumoViewModel ObterResumoConfiguracoes(Guid storeId)
        {
            var regrasPostgreSql = _regrasService.Obter(new RegraViewModel { StoreId = storeId, App = SettingsEnum.App.PainelLojista });
            var lojaQuizPostgreSql = _lojaQuizService.Obter(new LojaQuizViewModel {StoreId = storeId, Type = 1});
            var premiosPostgreSql = _premioService.ResumoDosPremios(new PremioPostgreSql { MembroPaiId = storeId });

            // The rules are the one required source. The quiz may be null, in which case Nps
            // becomes null, but the rules object is read by almost every field of the result.
            if (regrasPostgreSql == null)
            {
                throw new Exception("Nenhuma regra configurada");
            }

            // This default text is kept when ValorPonto is zero, which the code treats as "basic
            // conversion not set".
            var regraConvertePontos = "Regras básica não configurada";
            if (regrasPostgreSql.Regras.PontuarBaseadoEmValorValorPonto != decimal.Zero)
            {
                // Example: ValorPonto 10 and ValorReal 1 give 'a cada R$ 10 = 1 ponto(s)'. The R$
                // amount comes from ValorPonto and the point count from ValorReal, exactly as
                // interpolated.
                regraConvertePontos = $"a cada R$ {regrasPostgreSql.Regras.PontuarBaseadoEmValorValorPonto} = {regrasPostgreSql.Regras.PontuarBaseadoEmValorValorReal} ponto(s)";

                if (regrasPostgreSql.Regras.PontuarBaseadoEmValorComDobro)
                {
                    // With the double option on, a second tier is appended. Example:
                    // ComDobroValorReal 200 and ComDobroValorPonto 2 add ', e acima de R$ 200: R$
                    // 10 = 2 ponto(s)', reusing ValorPonto as the base amount.
                    regraConvertePontos += $", e acima de R$ {regrasPostgreSql.Regras.PontuarBaseadoEmValorComDobroValorReal}: R$ {regrasPostgreSql.Regras.PontuarBaseadoEmValorValorPonto} = {regrasPostgreSql.Regras.PontuarBaseadoEmValorComDobroValorPonto} ponto(s)";
                }
            }

            // Dates are written as day/month/year, and UpdateDate stays null when the rules were
            // never changed. ActiveGamifications joins active names with ', ' (for example 'A, B')
            // and is empty when none is active. Cashback and PointsCatalog both fall back to false
            // when their sub-object is null.
            return new ConfiguracaoResumoViewModel
            {
                Percentage = regrasPostgreSql.Regras.PorcentagemDeConversao,
                Rule = regraConvertePontos,
                DateRegister = regrasPostgreSql.DataCadastro.ToString("dd/MM/yyyy"),
                UpdateDate = regrasPostgreSql.DataAlteracao?.ToString("dd/MM/yyyy"),
                UsesGamification = regrasPostgreSql.Regras.Gamificacao.Any(x => x.Ativo),
                ActiveGamifications = regrasPostgreSql.Regras.Gamificacao.Any(x => x.Ativo) ? String.Join(", ", regrasPostgreSql.Regras.Gamificacao.Where(x => x.Ativo).Select(x => x.Nome)) : "",
                Cashback = regrasPostgreSql.Regras.PontosMaisDinheiro != null && regrasPostgreSql.Regras.PontosMaisDinheiro.MostrarNoSite,
                PointsCatalog = regrasPostgreSql.Regras.PontosNoCatalogo == null ? false : regrasPostgreSql.Regras.PontosNoCatalogo?.MostrarNoCatalogo,
                Nps = lojaQuizPostgreSql?.Resultado.Any(x => x.MostrarNoSite),
                UseCoupon = premiosPostgreSql.UtilizaCupom,
                UseProduct = premiosPostgreSql.UtilizaProduto
            };
        }

        /// <summary>
        /// Builds a JWT through JwtHelper with three claims under the standard name, role and
        /// email-address claim types: the store id, the numeric Perfil and the email. The returned
        /// pair holds the token string and its expiry time.
        /// </summary>
        private KeyValuePair<string, DateTime> GerarToken(LojaPostgreSql loja)
        {
            return _jwtHelper.CriarToken(
                new System.Security.Claims.ClaimsIdentity(new[]
                {
                    new System.Security.Claims.Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", loja.Id.ToString()),
                    new System.Security.Claims.Claim("http://schemas.microsoft.com/ws/2008/06/identity/claims/role", ((int)loja.Perfil).ToString()),
                    new System.Security.Claims.Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress", loja.Email)
                })
            );
        }

        /// <summary>
        /// Turns an authenticated store into the Autenticacao response. As a side effect it also
        /// writes the token into lojaResponse.JwtToken, so the caller's object is changed.
        /// </summary>
        private Autenticacao AutenticacaoResponse(LojaPostgreSql lojaResponse)
        {
            var token = GerarToken(lojaResponse);

            lojaResponse.JwtToken = token.Key;

            // ExpiresIn comes from the helper's day count. For example, 7 days gives TotalMinutes
            // 10080, printed as '10080' and parsed back to a long. Whole days give whole minutes,
            // so the string has no decimal part.
            var time = new TimeSpan(_jwtHelper._diasParaExpirar, 0, 0, 0);

            // MemberId and StoreId both hold the store id. Optional visual fields turn null or
            // blank into empty strings. Logo falls back to Settings.UrlLogoPadrao, while LogoImage
            // keeps the raw value, which may be null. PaymentOk is fixed to false here.
            return new Autenticacao
            {
                AccessToken = lojaResponse.JwtToken,
                TokenType = "Jwt",
                Expired = token.Value,
                ExpiresIn = long.Parse(time.TotalMinutes.ToString()),
                MemberId = lojaResponse.Id,
                StoreId = lojaResponse.Id,
                Username = lojaResponse.Usuario?.ToLowerCase(),
                ProfileId = (int)lojaResponse.Perfil,
                CompanyName = lojaResponse.RazaoSocial,
                Background = string.IsNullOrWhiteSpace(lojaResponse.BackgroundClient) ? "" : lojaResponse.BackgroundClient,
                BackgroundSecond = string.IsNullOrWhiteSpace(lojaResponse.BackgroundClient) ? "" : lojaResponse.BackgroundClient,
                Color = string.IsNullOrWhiteSpace(lojaResponse.Color) ? "" : lojaResponse.Color,
                ReportValue = lojaResponse.InformarValor,
                CashBack = lojaResponse.CashBack,
                FirstAccess = lojaResponse.PrimeiroAcesso,
                Logo = !string.IsNullOrWhiteSpace(lojaResponse.Logo) ? lojaResponse.Logo : Settings.UrlLogoPadrao,
                LogoImage = lojaResponse.Logo,
                Cnpj = lojaResponse.Cnpj,
                PaymentOk = false,
                Internal = UsuarioInterno(lojaResponse.Usuario)
            };
        }

        /// <summary>
        /// Passes the attendant's e-mail to the repository unchanged.
        /// </summary>
        public IEnumerable<LojaPostgreSql> ListarLojasPorAtendente(string email)
        {
            return _lojaRepository.ListarLojasPorAtendente(email);
        }

        /// <summary>
        /// Credential login. It builds a probe entity from the inputs, also setting Id when one is
        /// given, then hands the check to the ILojaAplicativoService registered for the aplicativo
        /// number (default 1). Whatever store that service returns is turned into the token
        /// response.
        /// </summary>
        public Autenticacao Login(string usuario, string senha, int aplicativo = 1, string id = null)
        {
            var loja = new LojaPostgreSql();

            loja.PreencherUsuario(usuario);
            loja.PreencherSenha(senha);

            if (!string.IsNullOrWhiteSpace(id))
            {
                // ToGuid is applied only to non-blank ids, so a blank id leaves the probe's Id at
                // its default.
                loja.PreencherId(id.ToGuid());
            }

            var lojaService = _lojaParceiroService.FirstOrDefault(x => x.Aplicativo == aplicativo);

            // An unknown aplicativo number throws UnauthorizedAccessException before any
            // credential is checked.
            if (lojaService == null)
            {
                throw new UnauthorizedAccessException("Serviço não encontrado");
            }

            // The partner service decides whether the credentials are valid. Its returned entity,
            // not the probe, becomes the token source.
            var loginService = lojaService.Login(loja);

            var retorno = AutenticacaoResponse(loginService);

            var mensagens = new List<string>(0);
            // CreateResponse comes from BaseService and gets an empty message list here.
            return this.CreateResponse(retorno, mensagens);
        }

        /// <summary>
        /// Login for internal users. The name must pass UsuarioInterno; then the account stored
        /// under the username obtained by decrypting the admin_key environment value is loaded, and
        /// a token is issued for it. A blank name and a non-internal name both throw
        /// UnauthorizedAccessException.
        /// </summary>
        public Autenticacao Login(string usuario)
        {
            if (string.IsNullOrWhiteSpace(usuario))
            {
                throw new UnauthorizedAccessException("Nenhum usuário informado.");
            }

            if (!UsuarioInterno(usuario))
            {
                throw new UnauthorizedAccessException("Nenhum usuário encontrado.");
            }

            var sysAdgp = Util.DecryptOne(RManager.GetEnvironmentVariable("admin_key"));
            var login = _lojaRepository.ObterPorUsuario(sysAdgp);

            if (login == null)
            {
                throw new UnauthorizedAccessException("Nenhum usuário encontrado.");
            }

            // Only the in-memory object changes and nothing is saved. The token therefore carries
            // the caller's name as its email, while the id and role claims come from the loaded
            // account.
            login.Email = usuario;
            login.Usuario = usuario;


            var retorno = AutenticacaoResponse(login);

            var mensagens = new List<string>(0);
            var resposta = this.CreateResponse(retorno, mensagens);

            // Internal is recomputed from the replaced username after CreateResponse, overwriting
            // the value AutenticacaoResponse set.
            if (resposta != null)
            {
                resposta.Internal = UsuarioInterno(login.Usuario);
            }

            return resposta;
        }

        /// <summary>
        /// Logs in as a known store without asking the caller for a password. The stored Senha is
        /// decrypted with Util.DecryptOne and passed back through credential Login for the chosen
        /// aplicativo.
        /// </summary>
        public Autenticacao LoginPorId(Guid id, int aplicativo = 1)
        {
            var loja = ObterPorId(id);

            if (loja == null)
            {
                throw new UnauthorizedAccessException("Loja não encontrada");
            }

            // The id is not forwarded to Login, so the partner service finds the store again by
            // username and decrypted password.
            return Login(loja.Usuario, Util.DecryptOne(loja.Senha), aplicativo);
        }

        /// <summary>
        /// Flattens all stores into id/company-name pairs. Returns an empty list when the
        /// repository returns none.
        /// </summary>
        public IList<KeyValuePair<Guid, string>> Lojas()
        {
            var lojaPostgreSql = _lojaRepository.Lojas();
            var lojas = new List<KeyValuePair<Guid, string>>(0);

            foreach (var loja in lojaPostgreSql)
            {
                lojas.Add(new KeyValuePair<Guid, string>(loja.Id, loja.RazaoSocial));
            }

            return lojas;
        }

        /// <summary>
        /// Builds a one-day window from the date part of data and ignores the time of day. Example:
        /// a value at 15:20 on day D filters from 00:00:00.001 to 23:59:59.999 of D.
        /// </summary>
        public LojaReportDiarioGestaoLojasViewModel ReportDiarioGestaoLojas(DateTime data)
        {
            var filtro = new LojaFiltro
            {
                DataInicio = new DateTime(data.Year, data.Month, data.Day, 0, 0, 0, 1),
                DataFim = new DateTime(data.Year, data.Month, data.Day, 23, 59, 59, 999),
            };

            return _lojaRepository.ReportDiarioGestaoLojas(filtro);
        }

        /// <summary>
        /// Loads a store with every column, since Campos 'l.*' is handed to the repository as the
        /// field list. The result is whatever the repository returns, and several callers below
        /// check it for null.
        /// </summary>
        public LojaPostgreSql ObterPorId(Guid id)
        {
            return _lojaRepository.ObterPorId(new LojaPostgreSql { Id = id, Campos = "l.*" });
        }

        /// <summary>
        /// Like the Guid overload, but viewModel.Fields can narrow the column list. Blank Fields
        /// falls back to 'l.*'.
        /// </summary>
        public LojaPostgreSql ObterPorId(LojaViewModel viewModel)
        {
            var lojaPostgreSql = new LojaPostgreSql
            {
                Campos = string.IsNullOrWhiteSpace(viewModel.Fields) ? "l.*" : viewModel.Fields,
                Id = viewModel.Id
            };

            return _lojaRepository.ObterPorId(lojaPostgreSql);
        }
        
        /// <summary>
        /// Paged listing. CPF and CNPJ are normalized in place on the caller's filter object.
        /// </summary>
        public Resultado ListarPor(LojaFiltro lojaFiltro)
        {
            lojaFiltro.Cpf = lojaFiltro.Cpf.ToReplaceCpfCnpj();
            lojaFiltro.Cnpj = lojaFiltro.Cnpj.ToReplaceCpfCnpj();

            // The page query and the count query use the same filter, so Resultado pairs this
            // page's rows with the overall total and the filter's Limit and Offset.
            var registrosLojas = _lojaRepository.ListarPor(lojaFiltro);
            var totalResgistros = _lojaRepository.ObterTotalPor(lojaFiltro);
            return new Resultado(registrosLojas, totalResgistros.TotalRegistros, lojaFiltro.Limit, lojaFiltro.Offset);
        }

        /// <summary>
        /// Lowercases the username before the lookup. The registration and update methods use this
        /// lookup when they reload or check a username.
        /// </summary>
        public LojaPostgreSql ObterPorUsuario(string usuario)
        {
            usuario = usuario.ToLowerCase();
            return _lojaRepository.ObterPorUsuario(usuario);
        }

        /// <summary>
        /// Finds the store whose stored FcmToken matches the given value.
        /// </summary>
        public LojaPostgreSql ObterPorFcmToken(string fcmToken)
        {
            return _lojaRepository.ObterPorFcmToken(fcmToken);
        }

        public void AtualizarTotalCliente(LojaPostgreSql obj)
        {
            _lojaRepository.AtualizarTotalCliente(obj);
        }

        /// <summary>
        /// Gate for writing the first-access flag. It checks basic rules, a financial record, and
        /// the welcome, points-balance and birthday e-mail templates, collecting one message per
        /// missing item instead of stopping at the first. The flag is written only when all five
        /// checks pass.
        /// </summary>
        public void AtualizarPrimeiroAcesso(LojaRequest obj)
        {
            var mensagens = new List<string>(0);

            var regras = _regrasService.Obter(new RegraViewModel { StoreId = obj.Id, App = SettingsEnum.App.PainelLojista });

            // The null-conditional chain works even when no rules exist: a null Regras matches the
            // first test, and a lifted comparison against null is false, so the later tests add
            // nothing. A conversion percentage or point value of zero or below counts as not
            // configured.
            if (regras?.Regras == null
                || regras?.Regras?.PorcentagemDeConversao <= 0
                || regras?.Regras?.PontuarBaseadoEmValorValorPonto <= 0)
            {
                mensagens.Add("Configure as regras básicas do programa");
            }

            // A missing financial record means the store has no subscription yet.
            var dadosFinanceiros = _lojaDadosFinanceiroRepository.Obter(new LojaDadosFinanceiroPostgreSql { MembroPaiId = obj.Id });

            if (dadosFinanceiros == null)
            {
                mensagens.Add("Faça sua assinatura");
            }

            // Each template lookup is scoped to this store and one TipoEmail value. A store-level
            // template must exist for each of the three types.
            var templateBemVindo =
                _templateEmailRepository.Obter(new TemplateEmailPostgreSql
                {
                    MembroPaiId = obj.Id,
                    Tipo = SettingsEnum.TipoEmail.BemVindo
                });
            if (templateBemVindo == null)
            {
                mensagens.Add("Configure o e-mail de Bem-vindo");
            }

            var templateSaldoDePontos =
                _templateEmailRepository.Obter(new TemplateEmailPostgreSql
                {
                    MembroPaiId = obj.Id,
                    Tipo = SettingsEnum.TipoEmail.SaldoDePontos
                });
            if (templateSaldoDePontos == null)
            {
                mensagens.Add("Configure o e-mail de Saldo de pontos");
            }

            var templateAniversario = _templateEmailRepository.Obter(
                new TemplateEmailPostgreSql
                {
                    MembroPaiId = obj.Id,
                    Tipo = SettingsEnum.TipoEmail.Aniversario
                });
            if (templateAniversario == null)
            {
                mensagens.Add("Configure o e-mail de Feliz aniversário");
            }

            if (mensagens.Any())
            {
                // All missing items go into one exception. For example, no subscription and no
                // birthday template produce the header line, then 'Faça sua assinatura,' and
                // 'Configure o e-mail de Feliz aniversário' on separate lines.
                throw new Exception("Desculpe, ocorreu algum erro, verifique." + Environment.NewLine + string.Join("," + Environment.NewLine, mensagens));
            }

            // Partial entity holding only the fields AtualizarPrimeiroAcesso needs. It is stamped
            // with Brasília time, and AccountManager is recorded as the person making the change.
            var lojaPostgreSql = new LojaPostgreSql
            {
                PrimeiroAcesso = obj.FirstAccess,
                Id = obj.Id,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager
            };

            _lojaRepository.AtualizarPrimeiroAcesso(lojaPostgreSql);
        }

        /// <summary>
        /// Same partial-entity pattern as AtualizarPrimeiroAcesso, for the active flag, but with no
        /// precondition checks.
        /// </summary>
        public void AtualizarAtivo(LojaDetalheViewModel obj)
        {
            var lojaPostgreSql = new LojaPostgreSql
            {
                Ativo = obj.Active,
                Id = obj.Id,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.ResponsibleForChange
            };

            _lojaRepository.AtualizarAtivo(lojaPostgreSql);
        }

        /// <summary>
        /// Starts a password reset. It needs an existing account with a non-blank password, asks
        /// the reset service for a token, builds the e-mail through IPreparaEmailService, and sends
        /// it.
        /// </summary>
        public void RecuperarSenha(string usuario)
        {
            var loja = _lojaRepository.ObterPorUsuario(usuario.ToLowerCase());

            // Unknown users and accounts without a password get the same message.
            if (loja == null || string.IsNullOrWhiteSpace(loja.Senha))
            {
                throw new Exception("Usuário não encontrado");
            }

            // The username as typed, not lowercased, is recorded as the token's
            // ResponsavelCadastro.
            var token = _lojaRecuperarSenhaService.GerarToken(new LojaRecuperarSenhaPostgreSql { MembroPaiId = loja.Id, Ativo = true, ResponsavelCadastro = usuario });

            // A blank token stops the flow before any e-mail is prepared.
            if (string.IsNullOrWhiteSpace(token))
            {
                throw new Exception("Erro ao tentar gerar o token");
            }

            // The link is the RManager value for url_token_esqueci_senha followed by '?token=' and
            // the token.
            var email = _preparaEmailService.EsqueciSenha(new PreparaEmailViewModel
            {
                EsqueciSenha = new EsqueciSenhaPreparaEmailViewModel
                {
                    Loja = loja,
                    Assunto = "Recuperacão de senha - Programa de Fidelidade LordaVio",
                    Token = $"{RManager.GetEnvironmentVariable("url_token_esqueci_senha")}?token={token}"
                }
            });

            // SendMais.SendRawClient sends the prepared message using _fileSetings from
            // BaseService.
            SendMais.SendRawClient(email, _fileSetings, 1);
        }

        /// <summary>
        /// Registers a store arriving from the Dooca partner and returns its id. Validation runs
        /// before the insert, so a request it rejects by throwing never reaches the repository.
        /// Re-running the flow reuses an existing integration, app entry and regulation detail
        /// instead of adding new ones.
        /// </summary>
        public Guid AdicionarLojaDooca(LojaRequest lojaRequest)
        {
            // Computed before the insert. A lookup after the insert would find the row just added,
            // so only this early value shows whether the username was new.
            var emailJaCadastrado = ValidarSeEmailJaCadastrado(lojaRequest.Username);
            LojaPostgreSqlValidation.ValidarChaveDeSegurancaoDooca(lojaRequest);
            // Documents, ZIP code and both phones go through ToReplaceCpfCnpj so each is stored in
            // one normalized form. The request object itself is modified.
            lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
            lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
            lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
            lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();

            // An empty Guid in the request means "generate one". Any other id is kept, so a caller
            // can register under a known id. BirthDate.Value is read directly, so this flow needs
            // a birth date.
            var loja = new LojaPostgreSql
            {
                Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                Cpf = lojaRequest.Document,
                Cnpj = lojaRequest.CompanyCnpj,
                Celular = lojaRequest.CellPhone,
                Telefone = lojaRequest.Telephone,
                Ramal = lojaRequest.Branch,
                Ativo = true,
                Email = lojaRequest.Email.ToLowerCase(),
                Perfil = SettingsEnum.Perfil.ParceiroLojista,
                DataNascimento = lojaRequest.BirthDate.Value,
                ResponsavelCadastro = lojaRequest.AccountManager,
                Sexo = SettingsEnum.Sexo.NaoInformado,
                PrimeiroNome = lojaRequest.FirstName,
                Sobrenome = lojaRequest.Lastname,
                AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                AceitoRegulamento = true,
                GrupoParceiroId = Settings.GrupoParceiroDoocaId,
                RazaoSocial = lojaRequest.CompanyName,
                FcmToken = lojaRequest.FcmToken,
                Usuario = lojaRequest.Username,
                Url = lojaRequest.Url,
                TotalCliente = lojaRequest.TotalClient,
                Tipo = lojaRequest.Type,
                PrimeiroAcesso = lojaRequest.FirstAccess,
                Codigo = lojaRequest.Code,
                Logo = lojaRequest.Logo,
                Logradouro = lojaRequest.Address,
                Numero = lojaRequest.Number,
                Complemento = lojaRequest.Complement,
                Cidade = lojaRequest.City,
                Bairro = lojaRequest.District,
                Cep = lojaRequest.ZipCode,
                Uf = lojaRequest.State,
                Latitude = 0.0,
                Longitude = 0.0
            };

            // The Preencher calls run after the initializer, so any field they set replaces the
            // value written above. PreencherSenha gets the plain request password; the queue step
            // later calls DecryptOne on loja.Senha to recover it.
            loja.PreencherUsuario(lojaRequest);
            loja.PreencherEmail(lojaRequest);
            loja.PreencherSenha(lojaRequest.Password);
            loja.PreencherCnpj(lojaRequest);
            loja.PreencherCpf(lojaRequest);
            loja.PreencherSegmentoId(lojaRequest);
            loja.PreencherMembroNosEncontrouId(lojaRequest);
            loja.PreencherMembroFiliaisId(lojaRequest);

            LojaPostgreSqlValidation.Validar(loja);

            // The logo is set aside because loja is replaced by the reloaded row after the insert,
            // and this value is put back on it below.
            var fotoOriginal = lojaRequest.Logo;

            _lojaRepository.Adicionar(loja);

            // Reloading by username returns the persisted row. GrupoParceiroId and Logo are then
            // set on the reloaded object before the integration lookup uses them.
            loja = ObterPorUsuario(lojaRequest.Username);

            loja.GrupoParceiroId = Settings.GrupoParceiroDoocaId;
            loja.Logo = fotoOriginal;

            // The integration is keyed by partner group and store id. A new one is built from the
            // request when none exists.
            var integracao = _integracaoService.Obter(new IntegracaoViewModel { GroupPartnerId = loja.GrupoParceiroId, StoreId = loja.Id });

            if (integracao == null)
            {
                integracao = new IntegracaoPostgreSql
                {
                    GrupoParceiroId = loja.GrupoParceiroId,
                    MembroPaiId = loja.Id,
                    ApiKey = lojaRequest.FcmToken,
                    Ativo = true,
                    Dominio = lojaRequest.Url,
                    SubdominioParceiro = lojaRequest.Subdominio,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    StatusGerarPontos = lojaRequest.OrderStatus,
                    TotalCliente = lojaRequest.TotalClient
                };
            }
            else
            {
                // An existing integration keeps its registration fields; only the API key, domain,
                // subdomain and change stamp are replaced.
                integracao.GrupoParceiroId = loja.GrupoParceiroId;
                integracao.ApiKey = lojaRequest.FcmToken;
                integracao.Dominio = lojaRequest.Url;
                integracao.SubdominioParceiro = lojaRequest.Subdominio;
                integracao.DataAlteracao = Util.DataHoraBrasilia;
                integracao.ResponsavelAlteracao = lojaRequest.AccountManager;
            }

            // The actual upsert is done by the partner-specific method, which gets a view model
            // copied from the integration entity. Active is forced to true, and the change is
            // stamped with the current Brasília time.
            _integracaoService.Dooca(new IntegracaoViewModel
            {
                GroupPartnerId = integracao.GrupoParceiroId,
                StoreId = integracao.MembroPaiId,
                ApiKey = integracao.ApiKey,
                SecurityKey = integracao.ChaveSeguranca,
                Active = true,
                Domain = integracao.Dominio,
                SubdomainPartner = integracao.SubdominioParceiro,
                AccountManager = integracao.ResponsavelCadastro,
                StatusGeneratePoints = integracao.StatusGerarPontos,
                TotalCustomer = integracao.TotalCliente,
                DataChange = Util.DataHoraBrasilia,
                ResponsibleForChange = lojaRequest.AccountManager
            });

            // Makes sure a PainelLojista app entry exists for the store, adding one only when none
            // is found, so re-running the flow does not duplicate it.
            var meusAplicativos = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.PainelLojista });
            if (meusAplicativos == null)
            {
                meusAplicativos = new MeusAplicativosPostgreSql
                {
                    Tipo = SettingsEnum.App.PainelLojista,
                    MembroPaiId = loja.Id,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    Ativo = true
                };

                _meusAplicativosService.Adicionar(meusAplicativos);
            }

            // Adds the regulation detail only when the store has none, starting TimeClientInactive
            // at 30.
            if (_lojaDetalheService.Obter(new LojaDetalheViewModel { StoreId = loja.Id }) == null)
            {
                _lojaDetalheService.AdicionarRegulamento(new LojaDetalheViewModel
                {
                    StoreId = loja.Id,
                    AccountManager = lojaRequest.AccountManager,
                    Active = true,
                    TimeClientInactive = 30
                });
            }

            // Publishes the registration only for usernames that did not exist before. Any
            // exception while building the connection, the channel or the message is caught and
            // ignored, so the id is still returned.
            try
            {
                if (!emailJaCadastrado)
                {
                    var rabbitModel = _rabbitMqService.RabbitConnectionViewModel(lojaRequest.AccountManager, _version);
                    // The nested using blocks dispose the channel before the connection.
                    using (var connection = _rabbitMqService.GetConnection(rabbitModel))
                    using (var channelSend = connection.CreateModel())
                    {
                        // The same QueueCadastroLoja name is used as both the queue and the
                        // routing key.
                        var queue = rabbitModel.QueueCadastroLoja("REGISTRO-DOOCA");
                        var routingKey = rabbitModel.QueueCadastroLoja("REGISTRO-DOOCA");

                        // The password is decrypted on loja itself before serializing, so both the
                        // message body and the object from here on carry the plain password.
                        loja.Senha = loja.Senha.DecryptOne();

                        var messageModel = Util.ObjectToJsonString(loja);

                        _rabbitMqService.Send(channelSend, new SendRabbitMq { Queue = queue, RoutingKey = routingKey, Message = messageModel });
                    }
                }
            }
            catch
            {
            }

            return loja.Id;
        }

        /// <summary>
        /// Registers a Tray store and returns credentials instead of an id: an encrypted,
        /// Base64-encoded JSON with Username and Password. If an integration with the same API key
        /// (sent in FcmToken) already points at a store, that store's credentials are returned and
        /// nothing new is created.
        /// </summary>
        public string AdicionarLojaTray(LojaRequest lojaRequest)
        {
            var emailJaCadastrado = ValidarSeEmailJaCadastrado(lojaRequest.Username);
            var integracao = _integracaoService.Obter(new IntegracaoViewModel { ApiKey = lojaRequest.FcmToken, GroupPartnerId = Settings.GrupoParceiroTrayId });
            // The lookup is by API key within the Tray partner group. An integration whose
            // MembroPaiId is the empty Guid is treated as absent.
            if (integracao != null && integracao.MembroPaiId != new Guid())
            {
                var conta = ObterPorId(integracao.MembroPaiId);

                if (conta == null)
                {
                    throw new Exception("Nenhuma loja encontrada.");
                }

                // The stored password is decrypted with DecryptOne before being packed, so both
                // return paths put the plain password inside the encrypted payload.
                return JsonConvert.SerializeObject(new { Username = conta.Usuario, Password = conta.Senha.DecryptOne() }).EncryptOne().ToBase64();
            }

            // With no existing integration, a Tray configuration for the subdomain and token must
            // exist. PreencherObjeto copies its data into the request before the key check and
            // normalization.
            var conf = _trayParceiroService.Obter(lojaRequest.Subdominio, lojaRequest.FcmToken);

            if (conf == null)
            {
                throw new Exception("Nenhuma loja encontrada.");
            }

            lojaRequest.PreencherObjeto(conf);

            LojaPostgreSqlValidation.ValidarChaveDeSegurancaoTray(lojaRequest);
            lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
            lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
            lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
            lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();


            var loja = new LojaPostgreSql
            {
                Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                Cpf = lojaRequest.Document,
                Cnpj = lojaRequest.CompanyCnpj,
                Celular = lojaRequest.CellPhone,
                Telefone = lojaRequest.Telephone,
                Ramal = lojaRequest.Branch,
                Ativo = true,
                Email = lojaRequest.Email.ToLowerCase(),
                Perfil = SettingsEnum.Perfil.ParceiroLojista,
                DataNascimento = lojaRequest.BirthDate.Value,
                ResponsavelCadastro = lojaRequest.AccountManager,
                Sexo = SettingsEnum.Sexo.NaoInformado,
                PrimeiroNome = lojaRequest.FirstName,
                Sobrenome = lojaRequest.Lastname,
                AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                AceitoRegulamento = true,
                GrupoParceiroId = Settings.GrupoParceiroTrayId,
                RazaoSocial = lojaRequest.CompanyName,
                FcmToken = lojaRequest.FcmToken,
                Usuario = lojaRequest.Username,
                Url = lojaRequest.Url,
                TotalCliente = lojaRequest.TotalClient,
                Tipo = lojaRequest.Type,
                PrimeiroAcesso = lojaRequest.FirstAccess,
                Logradouro = lojaRequest.Address,
                Numero = lojaRequest.Number,
                Complemento = lojaRequest.Complement,
                Cidade = lojaRequest.City,
                Bairro = lojaRequest.District,
                Cep = lojaRequest.ZipCode,
                Uf = lojaRequest.State,
                Latitude = 0.0,
                Longitude = 0.0
            };

            // The plain password is captured before PreencherSenha so the return value can carry
            // it.
            var senha = lojaRequest.Password;

            loja.PreencherUsuario(lojaRequest);
            loja.PreencherApelido(lojaRequest);
            loja.PreencherEmail(lojaRequest);
            loja.PreencherSenha(senha);
            loja.PreencherCnpj(lojaRequest);
            loja.PreencherCpf(lojaRequest);
            loja.PreencherSegmentoId(lojaRequest);
            loja.PreencherMembroNosEncontrouId(lojaRequest);
            loja.PreencherMembroFiliaisId(lojaRequest);

            LojaPostgreSqlValidation.Validar(loja);

            // Unlike the other partner flows, the store is not reloaded after the insert; loja
            // keeps the values built here.
            _lojaRepository.Adicionar(loja);

            loja.GrupoParceiroId = Settings.GrupoParceiroTrayId;

            // The earlier integration variable is reused for the lookup by group and store.
            // ChaveSeguranca is taken from the Tray configuration's Id in both branches.
            integracao = _integracaoService.Obter(new IntegracaoViewModel { GroupPartnerId = loja.GrupoParceiroId, StoreId = loja.Id });
            // For a new integration, the domain falls back to the subdomain when the request has
            // no URL. For example, a blank Url with Subdominio 'minhaloja' stores 'minhaloja'. The
            // update branch assigns Url as it is.
            if (integracao == null)
            {
                integracao = new IntegracaoPostgreSql
                {
                    GrupoParceiroId = loja.GrupoParceiroId,
                    MembroPaiId = loja.Id,
                    ApiKey = lojaRequest.FcmToken,
                    ChaveSeguranca = conf.Id,
                    Ativo = true,
                    Dominio = string.IsNullOrWhiteSpace(lojaRequest.Url) ? lojaRequest.Subdominio : lojaRequest.Url,
                    SubdominioParceiro = lojaRequest.Subdominio,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    StatusGerarPontos = lojaRequest.OrderStatus,
                    TotalCliente = lojaRequest.TotalClient
                };
            }
            else
            {
                integracao.GrupoParceiroId = loja.GrupoParceiroId;
                integracao.ApiKey = lojaRequest.FcmToken;
                integracao.ChaveSeguranca = conf.Id;
                integracao.Dominio = lojaRequest.Url;
                integracao.SubdominioParceiro = lojaRequest.Subdominio;
                integracao.DataAlteracao = Util.DataHoraBrasilia;
                integracao.ResponsavelAlteracao = lojaRequest.AccountManager;
            }

            // The upsert goes through TrayCommerce, using the same field mapping as the other
            // partners.
            _integracaoService.TrayCommerce(new IntegracaoViewModel
            {
                GroupPartnerId = integracao.GrupoParceiroId,
                StoreId = integracao.MembroPaiId,
                ApiKey = integracao.ApiKey,
                SecurityKey = integracao.ChaveSeguranca,
                Active = true,
                Domain = integracao.Dominio,
                SubdomainPartner = integracao.SubdominioParceiro,
                AccountManager = integracao.ResponsavelCadastro,
                StatusGeneratePoints = integracao.StatusGerarPontos,
                TotalCustomer = integracao.TotalCliente,
                DataChange = Util.DataHoraBrasilia,
                ResponsibleForChange = lojaRequest.AccountManager
            });

            // App entry check as in the other flows: one PainelLojista entry per store, added only
            // when none exists.
            var meusAplicativos = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.PainelLojista });
            if (meusAplicativos == null)
            {
                meusAplicativos = new MeusAplicativosPostgreSql
                {
                    Tipo = SettingsEnum.App.PainelLojista,
                    MembroPaiId = loja.Id,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    Ativo = true
                };

                _meusAplicativosService.Adicionar(meusAplicativos);
            }

            // Here the regulation step has its own try block, so a failure there is ignored and
            // the flow goes on to the queue message.
            try
            {
                if (_lojaDetalheService.Obter(new LojaDetalheViewModel { StoreId = loja.Id }) == null)
                {
                    _lojaDetalheService.AdicionarRegulamento(new LojaDetalheViewModel
                    {
                        StoreId = loja.Id,
                        AccountManager = lojaRequest.AccountManager,
                        Active = true,
                        TimeClientInactive = 30
                    });
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Queue message under 'REGISTRO-TRAY', sent only for new usernames. Failures are
                // caught and ignored.
                if (!emailJaCadastrado)
                {
                    var rabbitModel = _rabbitMqService.RabbitConnectionViewModel(lojaRequest.AccountManager, _version);
                    using (var connection = _rabbitMqService.GetConnection(rabbitModel))
                    using (var channelSend = connection.CreateModel())
                    {
                        var queue = rabbitModel.QueueCadastroLoja("REGISTRO-TRAY");
                        var routingKey = rabbitModel.QueueCadastroLoja("REGISTRO-TRAY");

                        // Decrypting here changes loja.Senha in memory only. The return value uses
                        // the captured senha.
                        loja.Senha = loja.Senha.DecryptOne();

                        var messageModel = Util.ObjectToJsonString(loja);

                        _rabbitMqService.Send(channelSend, new SendRabbitMq { Queue = queue, RoutingKey = routingKey, Message = messageModel });
                    }
                }
            }
            catch
            {
            }

            // The returned payload carries the username and the plain password captured earlier,
            // encrypted and then Base64-encoded.
            return JsonConvert.SerializeObject(new { Username = loja.Usuario, Password = senha }).EncryptOne().ToBase64();
        }

        /// <summary>
        /// Registers a Nuvem store and returns its id, following the same sequence as
        /// AdicionarLojaDooca. This flow sets no address fields. It seeds SegmentoId with
        /// Settings.MembroFilialId before PreencherSegmentoId runs.
        /// </summary>
        public Guid AdicionarLojaNuvem(LojaRequest lojaRequest)
        {
            var emailJaCadastrado = ValidarSeEmailJaCadastrado(lojaRequest.Username);
            // The Nuvem-specific key check runs on the raw request, before any normalization.
            LojaPostgreSqlValidation.ValidarChaveDeSegurancaoNuvem(lojaRequest);
            lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
            lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
            lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
            lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();


            var loja = new LojaPostgreSql
            {
                Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                Cpf = lojaRequest.Document,
                Cnpj = lojaRequest.CompanyCnpj,
                Celular = lojaRequest.CellPhone,
                Telefone = lojaRequest.Telephone,
                Ativo = true,
                Email = lojaRequest.Email.ToLowerCase(),
                Perfil = SettingsEnum.Perfil.ParceiroLojista,
                DataNascimento = lojaRequest.BirthDate.Value,
                ResponsavelCadastro = lojaRequest.AccountManager,
                Sexo = SettingsEnum.Sexo.NaoInformado,
                PrimeiroNome = lojaRequest.FirstName,
                Sobrenome = lojaRequest.Lastname,
                AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                AceitoRegulamento = true,
                GrupoParceiroId = Settings.GrupoParceiroNuvemId,
                RazaoSocial = lojaRequest.CompanyName,
                FcmToken = lojaRequest.FcmToken,
                Usuario = lojaRequest.Username,
                Url = lojaRequest.Url,
                TotalCliente = lojaRequest.TotalClient,
                Tipo = lojaRequest.Type,
                PrimeiroAcesso = lojaRequest.FirstAccess,
                SegmentoId = Settings.MembroFilialId
            };

            loja.PreencherUsuario(lojaRequest);
            loja.PreencherApelido(lojaRequest);
            loja.PreencherEmail(lojaRequest);
            loja.PreencherSenha(lojaRequest.Password);
            loja.PreencherCnpj(lojaRequest);
            loja.PreencherCpf(lojaRequest);
            loja.PreencherSegmentoId(lojaRequest);
            loja.PreencherMembroNosEncontrouId(lojaRequest);
            loja.PreencherMembroFiliaisId(lojaRequest);
            
            LojaPostgreSqlValidation.Validar(loja);

            var fotoOriginal = lojaRequest.Logo;

            // Insert, then reload by lowercased username, so the steps below work on the persisted
            // row.
            _lojaRepository.Adicionar(loja);

            loja = ObterPorUsuario(lojaRequest.Username);

            loja.GrupoParceiroId = Settings.GrupoParceiroNuvemId;
            lojaRequest.Logo = fotoOriginal;

            // Both branches set ChaveSeguranca from the request's SecretKey, so an existing
            // integration receives the new key.
            var integracao = _integracaoService.Obter(new IntegracaoViewModel { GroupPartnerId = loja.GrupoParceiroId, StoreId = loja.Id });
            if (integracao == null)
            {
                integracao = new IntegracaoPostgreSql
                {
                    GrupoParceiroId = loja.GrupoParceiroId,
                    MembroPaiId = loja.Id,
                    ApiKey = lojaRequest.FcmToken,
                    ChaveSeguranca = lojaRequest.SecretKey,
                    Ativo = true,
                    Dominio = lojaRequest.Url,
                    SubdominioParceiro = lojaRequest.Subdominio,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    StatusGerarPontos = lojaRequest.OrderStatus,
                    TotalCliente = lojaRequest.TotalClient
                };
            }
            else
            {
                integracao.GrupoParceiroId = loja.GrupoParceiroId;
                integracao.ApiKey = lojaRequest.FcmToken;
                integracao.ChaveSeguranca = lojaRequest.SecretKey;
                integracao.Dominio = lojaRequest.Url;
                integracao.SubdominioParceiro = lojaRequest.Subdominio;
                integracao.DataAlteracao = Util.DataHoraBrasilia;
                integracao.ResponsavelAlteracao = lojaRequest.AccountManager;
            }

            // The upsert goes through NuvemShop, using the same field mapping as the other
            // partners.
            _integracaoService.NuvemShop(new IntegracaoViewModel
            {
                GroupPartnerId = integracao.GrupoParceiroId,
                StoreId = integracao.MembroPaiId,
                ApiKey = integracao.ApiKey,
                SecurityKey = integracao.ChaveSeguranca,
                Active = true,
                Domain = integracao.Dominio,
                SubdomainPartner = integracao.SubdominioParceiro,
                AccountManager = integracao.ResponsavelCadastro,
                StatusGeneratePoints = integracao.StatusGerarPontos,
                TotalCustomer = integracao.TotalCliente,
                DataChange = Util.DataHoraBrasilia,
                ResponsibleForChange = lojaRequest.AccountManager
            });

            // App entry is added only when the store has no PainelLojista entry.
            var meusAplicativos = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.PainelLojista });
            if (meusAplicativos == null)
            {
                meusAplicativos = new MeusAplicativosPostgreSql
                {
                    Tipo = SettingsEnum.App.PainelLojista,
                    MembroPaiId = loja.Id,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    Ativo = true
                };

                _meusAplicativosService.Adicionar(meusAplicativos);
            }

            // Regulation detail is created with TimeClientInactive 30 only for a store without
            // one.
            if (_lojaDetalheService.Obter(new LojaDetalheViewModel { StoreId = loja.Id }) == null)
            {
                loja.RazaoSocial.Replace(" ", "-").ToLower();

                _lojaDetalheService.AdicionarRegulamento(new LojaDetalheViewModel
                {
                    StoreId = loja.Id, 
                    AccountManager = lojaRequest.AccountManager,
                    Active = true,
                    TimeClientInactive = 30
                });
            }

            // Queue message under 'REGISTRO-NUVEM' for new usernames only. Any exception in this
            // block is ignored.
            try
            {
                if (!emailJaCadastrado)
                {
                    var rabbitModel = _rabbitMqService.RabbitConnectionViewModel(lojaRequest.AccountManager, _version);
                    using (var connection = _rabbitMqService.GetConnection(rabbitModel))
                    using (var channelSend = connection.CreateModel())
                    {
                        var queue = rabbitModel.QueueCadastroLoja("REGISTRO-NUVEM");
                        var routingKey = rabbitModel.QueueCadastroLoja("REGISTRO-NUVEM");

                        loja.Senha = loja.Senha.DecryptOne();

                        var messageModel = Util.ObjectToJsonString(loja);

                        _rabbitMqService.Send(channelSend, new SendRabbitMq { Queue = queue, RoutingKey = routingKey, Message = messageModel });
                    }
                }
            }
            catch
            {
            }

            return loja.Id;
        }

        /// <summary>
        /// Registers a BwCenter store and returns its id. Unlike the other partners, it accepts a
        /// missing birth date by falling back to a fixed minimum date, takes Sex from the request
        /// by casting the integer to SettingsEnum.Sexo, and carries ProductXml into the integration
        /// as XmlProduto.
        /// </summary>
        public Guid AdicionarLojaBwCenter(LojaRequest lojaRequest)
        {
            var emailJaCadastrado = ValidarSeEmailJaCadastrado(lojaRequest.Username);
            // The BwCenter-specific key check runs before normalization and before anything is
            // written.
            LojaPostgreSqlValidation.ValidarChaveDeSegurancaoBwCenter(lojaRequest);
            lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
            lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
            lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
            lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();


            var loja = new LojaPostgreSql
            {
                Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                Cpf = lojaRequest.Document,
                Cnpj = lojaRequest.CompanyCnpj,
                Celular = lojaRequest.CellPhone,
                Telefone = lojaRequest.Telephone,
                Ativo = true,
                Email = lojaRequest.Email.ToLowerCase(),
                Perfil = SettingsEnum.Perfil.ParceiroLojista,
                DataNascimento = lojaRequest.BirthDate ?? new DateTime(1753, 1, 1),
                ResponsavelCadastro = lojaRequest.AccountManager,
                Sexo = (SettingsEnum.Sexo)lojaRequest.Sex,
                PrimeiroNome = lojaRequest.FirstName,
                Sobrenome = lojaRequest.Lastname,
                AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                AceitoRegulamento = true,
                GrupoParceiroId = Settings.GrupoParceiroBwCenterId,
                RazaoSocial = lojaRequest.CompanyName,
                FcmToken = lojaRequest.FcmToken,
                Usuario = lojaRequest.Username,
                Url = lojaRequest.Url,
                TotalCliente = lojaRequest.TotalClient,
                Tipo = lojaRequest.Type,
                PrimeiroAcesso = lojaRequest.FirstAccess,
                Logo = lojaRequest.Logo,
                Logradouro = lojaRequest.Address,
                Numero = lojaRequest.Number,
                Complemento = lojaRequest.Complement,
                Cidade = lojaRequest.City,
                Bairro = lojaRequest.District,
                Cep = lojaRequest.ZipCode,
                Uf = lojaRequest.State,
                Latitude = 0.0,
                Longitude = 0.0
            };

            // The Preencher calls run after the initializer, so their values replace those set
            // above, as in the other flows.
            loja.PreencherUsuario(lojaRequest);
            loja.PreencherApelido(lojaRequest);
            loja.PreencherEmail(lojaRequest);
            loja.PreencherSenha(lojaRequest.Password);
            loja.PreencherCnpj(lojaRequest);
            loja.PreencherCpf(lojaRequest);
            loja.PreencherSegmentoId(lojaRequest);
            loja.PreencherMembroNosEncontrouId(lojaRequest);
            loja.PreencherMembroFiliaisId(lojaRequest);
            
            LojaPostgreSqlValidation.Validar(loja);

            // After the insert, the store is reloaded by lowercased username, and GrupoParceiroId
            // and Logo are set again on the reloaded object.
            _lojaRepository.Adicionar(loja);

            loja = ObterPorUsuario(lojaRequest.Username);

            loja.GrupoParceiroId = Settings.GrupoParceiroBwCenterId;
            loja.Logo = lojaRequest.Logo;

            // In the existing-integration branch, this flow also replaces TotalCliente and
            // XmlProduto, beyond what the Dooca and Nuvem updates change.
            var integracao = _integracaoService.Obter(new IntegracaoViewModel { GroupPartnerId = loja.GrupoParceiroId, StoreId = loja.Id });
            if (integracao == null)
            {
                integracao = new IntegracaoPostgreSql
                {
                    GrupoParceiroId = Settings.GrupoParceiroBwCenterId,
                    MembroPaiId = loja.Id,
                    ApiKey = lojaRequest.FcmToken,
                    Ativo = true,
                    Dominio = lojaRequest.Url,
                    SubdominioParceiro = lojaRequest.Subdominio,
                    XmlProduto = lojaRequest.ProductXml,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    StatusGerarPontos = lojaRequest.OrderStatus,
                    TotalCliente = lojaRequest.TotalClient
                };
            }
            else
            {
                integracao.GrupoParceiroId = loja.GrupoParceiroId;
                integracao.ApiKey = lojaRequest.FcmToken;
                integracao.Dominio = lojaRequest.Url;
                integracao.SubdominioParceiro = lojaRequest.Subdominio;
                integracao.XmlProduto = lojaRequest.ProductXml;
                integracao.DataAlteracao = Util.DataHoraBrasilia;
                integracao.ResponsavelAlteracao = lojaRequest.AccountManager;
                integracao.TotalCliente = lojaRequest.TotalClient;
            }

            // XmlProduct is read from the request, not from the integration entity, so both
            // branches send the latest XML.
            _integracaoService.BwCenter(new IntegracaoViewModel
            {
                GroupPartnerId = integracao.GrupoParceiroId,
                StoreId = integracao.MembroPaiId,
                ApiKey = integracao.ApiKey,
                SecurityKey = integracao.ChaveSeguranca,
                Active = true,
                Domain = integracao.Dominio,
                SubdomainPartner = integracao.SubdominioParceiro,
                AccountManager = integracao.ResponsavelCadastro,
                StatusGeneratePoints = integracao.StatusGerarPontos,
                TotalCustomer = integracao.TotalCliente,
                DataChange = Util.DataHoraBrasilia,
                ResponsibleForChange = lojaRequest.AccountManager,
                XmlProduct = lojaRequest.ProductXml
            });

            // App entry is added only when none exists for PainelLojista.
            var meusAplicativos = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.PainelLojista });
            if (meusAplicativos == null)
            {
                meusAplicativos = new MeusAplicativosPostgreSql
                {
                    Tipo = SettingsEnum.App.PainelLojista,
                    MembroPaiId = loja.Id,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    Ativo = true
                };

                _meusAplicativosService.Adicionar(meusAplicativos);
            }

            if (_lojaDetalheService.Obter(new LojaDetalheViewModel { StoreId = loja.Id }) == null)
            {
                loja.RazaoSocial.Replace(" ", "-").ToLower();

                _lojaDetalheService.AdicionarRegulamento(new LojaDetalheViewModel
                {
                    StoreId = loja.Id, 
                    AccountManager = lojaRequest.AccountManager,
                    Active = true,
                    TimeClientInactive = 30
                });
            }

            // Queue message under 'REGISTRO-BW-CENTER', following the same rules as the other
            // flows: new usernames only, and failures ignored.
            try
            {
                if (!emailJaCadastrado)
                {
                    var rabbitModel = _rabbitMqService.RabbitConnectionViewModel(lojaRequest.AccountManager, _version);
                    using (var connection = _rabbitMqService.GetConnection(rabbitModel))
                    using (var channelSend = connection.CreateModel())
                    {
                        var queue = rabbitModel.QueueCadastroLoja("REGISTRO-BW-CENTER");
                        var routingKey = rabbitModel.QueueCadastroLoja("REGISTRO-BW-CENTER");

                        loja.Senha = loja.Senha.DecryptOne();

                        var messageModel = Util.ObjectToJsonString(loja);

                        _rabbitMqService.Send(channelSend, new SendRabbitMq { Queue = queue, RoutingKey = routingKey, Message = messageModel });
                    }
                }
            }
            catch
            {

            }

            return loja.Id;
        }

        /// <summary>
        /// General registration without a partner integration. It can also update an account when
        /// the lowercased username already matches one. The whole body sits in a try block that
        /// rethrows what it catches.
        /// </summary>
        public Guid Adicionar(LojaRequest lojaRequest)
        {
            try
            {
                lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
                lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
                lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
                lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
                lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();

                // Cpf falls back to the CNPJ when no individual document is sent, and a missing
                // birth date gets the fixed minimum date. Unlike the partner flows, this copies
                // audit fields (AnswerChange, DataChange, DateRegister) from the request and sets
                // no GrupoParceiroId.
                var lojaPostgreSql = new LojaPostgreSql
                {
                    Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                    Cpf = !string.IsNullOrWhiteSpace(lojaRequest.Document) ? lojaRequest.Document : lojaRequest.CompanyCnpj,
                    Cnpj = lojaRequest.CompanyCnpj,
                    Celular = lojaRequest.CellPhone,
                    Telefone = lojaRequest.Telephone,
                    Ativo = true,
                    Email = lojaRequest.Email.ToLowerCase(),
                    Perfil = SettingsEnum.Perfil.ParceiroLojista,
                    DataNascimento = lojaRequest.BirthDate ?? new DateTime(1753, 1, 1),
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    Sexo = (SettingsEnum.Sexo)lojaRequest.Sex,
                    PrimeiroNome = lojaRequest.FirstName,
                    Sobrenome = lojaRequest.Lastname,
                    AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                    AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                    AceitoRegulamento = true,
                    RazaoSocial = lojaRequest.CompanyName,
                    FcmToken = lojaRequest.FcmToken,
                    Usuario = lojaRequest.Username,
                    Url = lojaRequest.Url,
                    TotalCliente = lojaRequest.TotalClient,
                    Tipo = lojaRequest.Type,
                    Logradouro = lojaRequest.Address,
                    Numero = lojaRequest.Number,
                    Complemento = lojaRequest.Complement,
                    Cidade = lojaRequest.City,
                    Bairro = lojaRequest.District,
                    Cep = lojaRequest.ZipCode,
                    Uf = lojaRequest.State,
                    Latitude = 0.0,
                    Longitude = 0.0,
                    ResponsavelAlteracao = lojaRequest.AnswerChange,
                    DataAlteracao = lojaRequest.DataChange,
                    DataCadastro = lojaRequest.DateRegister
                };

                lojaPostgreSql.PreencherUsuario(lojaRequest);
                lojaPostgreSql.PreencherApelido(lojaRequest);
                lojaPostgreSql.PreencherEmail(lojaRequest);
                lojaPostgreSql.PreencherSenha(lojaRequest.Password);
                lojaPostgreSql.PreencherSegmentoId(lojaRequest);
                lojaPostgreSql.PreencherMembroNosEncontrouId(lojaRequest);
                lojaPostgreSql.PreencherMembroFiliaisId(lojaRequest);

                // Validation runs before the duplicate check, so an invalid request fails on its
                // data even when the username already exists.
                LojaPostgreSqlValidation.Validar(lojaPostgreSql);

                // An existing username, looked up as sent, stops the call with 'Usuário já
                // cadastrado.'
                if (ValidarSeEmailJaCadastrado(lojaRequest.Username))
                {
                    throw new Exception("Usuário já cadastrado.");
                }

                // ObterPorUsuario lowercases the name, so this lookup can find an account that the
                // check above missed; that account goes to the update branch.
                var loja = ObterPorUsuario(lojaPostgreSql.Usuario);

                if (loja == null)
                {
                    try
                    {
                        // loja only carries the new id for the return value. The insert uses
                        // lojaPostgreSql with PrimeiroAcesso forced to true.
                        loja = new LojaPostgreSql { Id = lojaPostgreSql.Id };
                        lojaPostgreSql.PrimeiroAcesso = true;
                        _lojaRepository.Adicionar(lojaPostgreSql);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    // Queue step for new accounts only, under 'REGISTRO'. Any failure is ignored
                    // and the new id is still returned.
                    try
                    {
                        var rabbitModel = _rabbitMqService.RabbitConnectionViewModel(lojaRequest.AccountManager, _version);
                        using (var connection = _rabbitMqService.GetConnection(rabbitModel))
                        using (var channelSend = connection.CreateModel())
                        {
                            var queue = rabbitModel.QueueCadastroLoja("REGISTRO");
                            var routingKey = rabbitModel.QueueCadastroLoja("REGISTRO");

                            // cadastro is the same object as lojaPostgreSql, so DecryptOne also
                            // replaces lojaPostgreSql.Senha.
                            var cadastro = lojaPostgreSql;

                            cadastro.Senha = lojaPostgreSql.Senha.DecryptOne();

                            var messageModel = Util.ObjectToJsonString(cadastro);

                            _rabbitMqService.Send(channelSend, new SendRabbitMq { Queue = queue, RoutingKey = routingKey, Message = messageModel });
                        }
                    }
                    catch
                    {
                    }

                    return loja.Id;
                }

                // Update branch: copies fields from the built entity onto the loaded account,
                // keeps the loaded Senha, PrimeiroAcesso and Perfil, stamps DataAlteracao with
                // Brasília time, and records the request's ResponsavelCadastro as the person
                // making the change.
                loja.Apelido = lojaPostgreSql.Apelido;
                loja.AceitoReceberEmail = lojaPostgreSql.AceitoReceberEmail;
                loja.AceitoReceberSMS = lojaPostgreSql.AceitoReceberSMS;
                loja.Ativo = lojaPostgreSql.Ativo;
                loja.Bairro = lojaPostgreSql.Bairro;
                loja.Celular = lojaPostgreSql.Celular;
                loja.Cep = lojaPostgreSql.Cep;
                loja.Cidade = lojaPostgreSql.Cidade;
                loja.Cnpj = lojaPostgreSql.Cnpj;
                loja.Codigo = lojaPostgreSql.Codigo;
                loja.Complemento = lojaPostgreSql.Complemento;
                loja.Cpf = lojaPostgreSql.Cpf;
                loja.DataAlteracao = Util.DataHoraBrasilia;
                loja.Telefone = lojaPostgreSql.Telefone;
                loja.TotalCliente = lojaPostgreSql.TotalCliente;
                loja.Usuario = lojaPostgreSql.Usuario;
                loja.Url = lojaPostgreSql.Url;
                loja.Ramal = lojaPostgreSql.Ramal;
                loja.Sobrenome = lojaPostgreSql.Sobrenome;
                loja.Sexo = lojaPostgreSql.Sexo;
                loja.Tipo = lojaPostgreSql.Tipo;
                loja.Email = lojaPostgreSql.Email;
                loja.GrupoParceiroId = lojaPostgreSql.GrupoParceiroId;
                loja.Logo = lojaPostgreSql.Logo;
                loja.MembroNosEncontrouId = lojaPostgreSql.MembroNosEncontrouId;
                loja.Numero = lojaPostgreSql.Numero;
                loja.DataNascimento = lojaPostgreSql.DataNascimento;
                loja.PrimeiroNome = lojaPostgreSql.PrimeiroNome;
                loja.Logradouro = lojaPostgreSql.Logradouro;
                loja.ResponsavelAlteracao = lojaPostgreSql.ResponsavelCadastro;
                loja.SegmentoId = lojaPostgreSql.SegmentoId;
                loja.Uf = lojaPostgreSql.Uf;
                loja.RazaoSocial = lojaPostgreSql.RazaoSocial;
                loja.MembroFiliaisId = lojaPostgreSql.MembroFiliaisId;

                _lojaRepository.Atualizar(loja);

                if (loja == null)
                {
                    throw new Exception("Nenhum loja encontrada");
                }

                return loja.Id;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the responsible person's personal and address data on the loaded store. Phones
        /// are normalized with ToReplaceCpfCnpj and the e-mail is lowercased. PreencherCpf and
        /// PreencherEmail run after the assignments, so their values win.
        /// </summary>
        public void AtualizarDadosDoResponsavel(LojaRequest lojaRequest)
        {
            var lojaPostgreSql = ObterPorId(lojaRequest.Id);
            
            lojaPostgreSql.PrimeiroNome = lojaRequest.FirstName;
            lojaPostgreSql.Sobrenome = lojaRequest.Lastname;
            // Unlike the registration flows, a missing birth date is assigned as given, with no
            // fallback date.
            lojaPostgreSql.DataNascimento = lojaRequest.BirthDate;
            lojaPostgreSql.Celular = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            lojaPostgreSql.Telefone = lojaRequest.Telephone.ToReplaceCpfCnpj();
            lojaPostgreSql.Email = lojaRequest.Email.ToLowerCase();
            lojaPostgreSql.Sexo = (SettingsEnum.Sexo)lojaRequest.Sex;
            lojaPostgreSql.Logradouro = lojaRequest.Address;
            lojaPostgreSql.Numero = lojaRequest.Number;
            lojaPostgreSql.Complemento = lojaRequest.Complement;
            lojaPostgreSql.Cidade = lojaRequest.City;
            lojaPostgreSql.Bairro = lojaRequest.District;
            lojaPostgreSql.Cep = lojaRequest.ZipCode;
            lojaPostgreSql.Uf = lojaRequest.State;
            lojaPostgreSql.AceitoReceberEmail = lojaRequest.AcceptReceiveEmail;
            lojaPostgreSql.AceitoReceberSMS = lojaRequest.AcceptReceiveSms;
            lojaPostgreSql.AceitoRegulamento = lojaRequest.AcceptedRegulation;
            lojaPostgreSql.DataAlteracao = Util.DataHoraBrasilia;
            lojaPostgreSql.ResponsavelAlteracao = lojaRequest.AccountManager;

            lojaPostgreSql.PreencherCpf(lojaRequest);
            lojaPostgreSql.PreencherEmail(lojaRequest);

            // Three checks run before the save: general data, regulation acceptance and secondary
            // data. The save happens only after all three return.
            LojaPostgreSqlValidation.Validar(lojaPostgreSql);
            LojaPostgreSqlValidation.ValidarRegulamento(lojaPostgreSql);
            LojaPostgreSqlValidation.ValidarDadosSecundarios(lojaPostgreSql);

            _lojaRepository.Atualizar(lojaPostgreSql);
        }

        /// <summary>
        /// Updates company data and, when the request has a logo, uploads it to the CDN before
        /// saving. A failed upload does not block the save: the other data is written first, then
        /// an exception with the retry message is thrown, so callers see an error even though the
        /// data was stored.
        /// </summary>
        public void AtualizarDadosDaLoja(LojaRequest lojaRequest)
        {
            var lojaPostgreSql = ObterPorId(lojaRequest.Id);

            lojaPostgreSql.RazaoSocial = lojaRequest.CompanyName;
            lojaPostgreSql.MembroNosEncontrouId = lojaRequest.MemberFoundUsId;
            lojaPostgreSql.MembroFiliaisId = lojaRequest.MemberAffiliatesId;
            lojaPostgreSql.DataAlteracao = Util.DataHoraBrasilia;
            lojaPostgreSql.ResponsavelAlteracao = lojaRequest.AccountManager;
            lojaPostgreSql.SegmentoId = lojaRequest.SegmentId;

            // PreencherLogo runs first, and a successful upload below replaces its value with the
            // CDN address.
            lojaPostgreSql.PreencherApelido(lojaRequest);
            lojaPostgreSql.PreencherCnpj(lojaRequest);
            lojaPostgreSql.PreencherLogo(lojaRequest);

            LojaPostgreSqlValidation.Validar(lojaPostgreSql);
            LojaPostgreSqlValidation.ValidarDadosDaLoja(lojaPostgreSql);

            var mensagem = "";

            if (!string.IsNullOrWhiteSpace(lojaRequest.Logo))
            {
                try
                {
                    // Random file name: a new Guid without dashes, lowercased, giving 32 hex
                    // characters, so each upload gets a fresh name.
                    var nome = Guid.NewGuid().ToString().Replace("-", "").ToLower();

                    // The CDN path is built from the store id and 'fidelizar/image'. On success,
                    // the stored Logo becomes the returned HTTPS address.
                    var retorno = _cdnsClient.Post(new CdnsModels
                    {
                        Name = nome,
                        Path = Settings.File.CaminhoVirtualCdn(lojaRequest.Id, "fidelizar/image"),
                        Extension = lojaRequest.Extension,
                        Content = lojaRequest.Logo
                    });

                    lojaPostgreSql.Logo = retorno.Https;
                }
                catch (Exception ex)
                {
                    mensagem = "Seus dados foram salvos com sucesso, porém o logo não foi salvo, tente salva-lo novamente mais tarde.";
                    // Only the exception message goes to the console. The caller is told about the
                    // failure after the save.
                    Console.WriteLine(ex.Message);
                }
            }

            _lojaRepository.Atualizar(lojaPostgreSql);

            if (!string.IsNullOrWhiteSpace(mensagem))
            {
                throw new Exception(mensagem);
            }
        }

        /// <summary>
        /// Changes the login username. The name is rejected when another store (different id)
        /// already uses it; finding the same store is allowed, so saving an unchanged name works.
        /// </summary>
        public void AtualizarUsuario(LojaRequest lojaRequest)
        {
            var lojaPostgreSql = ObterPorId(lojaRequest.Id);
            // The lookup lowercases the requested name, so a name that differs only in case from
            // another store's name is also rejected.
            var verificarLoja = ObterPorUsuario(lojaRequest.Username);

            if (verificarLoja != null && verificarLoja.Id != lojaRequest.Id)
            {
                throw new Exception("E-mail já cadastrado.");
            }

            lojaPostgreSql.Usuario = lojaRequest.Username;
            lojaPostgreSql.DataAlteracao = Util.DataHoraBrasilia;
            lojaPostgreSql.ResponsavelAlteracao = lojaRequest.AccountManager;

            LojaPostgreSqlValidation.Validar(lojaPostgreSql);

            // Writes through the dedicated AtualizarUsuario repository call rather than the full
            // Atualizar.
            _lojaRepository.AtualizarUsuario(lojaPostgreSql);
        }

        /// <summary>
        /// Self-service password change. The request shape is validated first; the entity then
        /// checks the current password against the stored one, along with the new password and its
        /// confirmation; only after that is the new password set and saved.
        /// </summary>
        public void AtualizarSenha(LojaRequest lojaRequest)
        {
            LojaPostgreSqlValidation.ValidarAlterarSenha(lojaRequest);

            var lojaPostgreSql = ObterPorId(lojaRequest.Id);

            lojaPostgreSql.ValidarAlterarSenha(lojaPostgreSql.Senha, lojaRequest.Password, lojaRequest.NewPassword, lojaRequest.ConfirmNewPassword);
            lojaPostgreSql.PreencherSenha(lojaRequest.NewPassword);
            lojaPostgreSql.DataAlteracao = Util.DataHoraBrasilia;
            lojaPostgreSql.ResponsavelAlteracao = lojaRequest.AccountManager;

            _lojaRepository.AtualizarSenha(lojaPostgreSql);
        }

        /// <summary>
        /// Password change by an internal user. There is no current-password or confirmation check;
        /// the new value is simply set through PreencherSenha and saved.
        /// </summary>
        public void AtualizarSenhaPorInterno(LojaRequest lojaRequest)
        {
            var lojaPostgreSql = ObterPorId(lojaRequest.Id);

            lojaPostgreSql.PreencherSenha(lojaRequest.NewPassword);
            lojaPostgreSql.DataAlteracao = Util.DataHoraBrasilia;
            lojaPostgreSql.ResponsavelAlteracao = lojaRequest.AccountManager;

            _lojaRepository.AtualizarSenha(lojaPostgreSql);
        }

        /// <summary>
        /// Completes a reset started by RecuperarSenha. The view model is mapped onto a LojaRequest
        /// so the shared validators can run, with the reset token carried in FcmToken.
        /// </summary>
        public void AtualizarSenhaPorToken(RecuperarSenhaViewModel recuperar)
        {
            var lojaPostgreSql = new LojaRequest
            {
                AccountManager = recuperar.AccountManager,
                Id = recuperar.StoreId,
                Password = recuperar.Password,
                NewPassword = recuperar.NewPassword,
                ConfirmNewPassword = recuperar.ConfirmNewPassword,
                FcmToken = recuperar.Token
            };

            LojaPostgreSqlValidation.ValidarAlterarSenhaToken(lojaPostgreSql);

            // The store must exist before the token is checked. An unknown StoreId fails with
            // 'Nenhuma loja encontrada'.
            var loja = ObterPorId(lojaPostgreSql.Id);

            if (loja == null)
            {
                throw new Exception("Nenhuma loja encontrada");
            }

            // TokenValido receives the token value and the active flag, but not the store id.
            if (!_lojaRecuperarSenhaService.TokenValido(
                new LojaRecuperarSenhaPostgreSql
                {
                    Token = lojaPostgreSql.FcmToken,
                    Ativo = true
                }))
            {
                throw new Exception("Token inválido");
            }

            // This overload checks only the new password and its confirmation; the current
            // password is not asked for.
            loja.ValidarAlterarSenha(lojaPostgreSql.NewPassword, lojaPostgreSql.ConfirmNewPassword);
            loja.PreencherSenha(lojaPostgreSql.NewPassword);
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = lojaPostgreSql.AccountManager;

            // The token is invalidated only after the password is saved, so an exception during
            // the update leaves it usable for another attempt.
            _lojaRepository.AtualizarSenha(loja);
            _lojaRecuperarSenhaService.InvalidarToken(new LojaRecuperarSenhaPostgreSql
            {
                Token = lojaPostgreSql.FcmToken,
                Ativo = false,
                ResponsavelAlteracao = lojaPostgreSql.AccountManager,
                ResponsavelCadastro = lojaPostgreSql.AccountManager
            });
        }

        /// <summary>
        /// Throws only when the token authenticates and no store is supplied. A token that fails
        /// authentication returns without error, and so does any non-null store.
        /// </summary>
        public void ValidarAcesso(string token, LojaPostgreSql lojaPostgreSql)
        {
            var verificacaoMaster = _jwtHelper.IsAuthenticated(token);

            if (!verificacaoMaster)
            {
                return;
            }

            if (lojaPostgreSql != null)
            {
                return;
            }

            throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");
        }

        /// <summary>
        /// With storeId true, the token string is itself the store id and authentication is
        /// skipped. Otherwise the id is read from the authenticated token.
        /// </summary>
        public void ValidarAcesso(string token, bool storeId = false)
        {
            var verificacaoMaster = !storeId ? _jwtHelper.IsAuthenticated(token) : true;

            if (!verificacaoMaster)
            {
                return;
            }

            var idLoja = storeId ? token : _jwtHelper.ObterMembroClienteId(token);
            // Guid.Parse throws FormatException when the id is not a GUID. A token that fails
            // authentication returns earlier, without checking any store.
            var loja = ObterPorId(Guid.Parse(idLoja));

            if (loja != null)
            {
                return;
            }

            throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");
        }

        /// <summary>
        /// Returns the store id claim of an authenticated token as a string. An unauthenticated
        /// token throws UnauthorizedAccessException with the store-not-found message.
        /// </summary>
        public string ObterLojaId(string token)
        {
            var verificacaoMaster = _jwtHelper.IsAuthenticated(token);

            if (!verificacaoMaster)
            {
                throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            var idLoja = _jwtHelper.ObterMembroClienteId(token);

            return idLoja;
        }

        /// <summary>
        /// Direct insert with no normalization, validation or duplicate check. AdicionarOld does
        /// the same through the repository's AdicionarOld.
        /// </summary>
        public void Adicionar(LojaPostgreSql loja)
        {
            _lojaRepository.Adicionar(loja);
        }

        public void AdicionarOld(LojaPostgreSql loja)
        {
            _lojaRepository.AdicionarOld(loja);
        }

        /// <summary>
        /// Copies every store from the SQL Server repository into PostgreSQL. Each store is mapped
        /// to a LojaRequest, then to a PostgreSQL entity with the same normalization as Adicionar.
        /// A failure on one store is printed to the console and the loop moves on, so a bad row
        /// does not stop the run.
        /// </summary>
        public void MigrarCliente()
        {
            var clientes = _lojaSqlRepository.Listar();

            foreach (var loja in clientes)
            {
                try
                {
                    // The intermediate LojaRequest lets the migration reuse the request-based
                    // Preencher calls and normalization used by registration.
                    var lojaRequest = new LojaRequest
                    {
                        Id = loja.Id,
                        AcceptedRegulation = loja.AceitoRegulamento,
                        AcceptReceiveEmail = loja.AceitoReceberEmail,
                        AcceptReceiveSms = loja.AceitoReceberSMS,
                        AccountManager = loja.ResponsavelCadastro,
                        Active = loja.Ativo,
                        Address = loja.Logradouro,
                        BirthDate = loja.DataNascimento,
                        CellPhone = loja.Celular,
                        City = loja.Cidade,
                        CompanyCnpj = loja.Cnpj,
                        CompanyName = loja.RazaoSocial,
                        Complement = loja.Complemento,
                        District = loja.Bairro,
                        Document = loja.Cpf,
                        Email = loja.Email,
                        FcmToken = loja.FcmToken,
                        FirstName = loja.PrimeiroNome,
                        Lastname = loja.Sobrenome,
                        Logo = loja.Logo,
                        MemberAffiliatesId = loja.MembroFiliaisId,
                        MemberFoundUsId = loja.MembroNosEncontrouId,
                        Number = loja.Numero,
                        Password = loja.Senha,
                        SegmentId = loja.SegmentoId,
                        Sex = (int)loja.Sexo,
                        State = loja.Uf,
                        Telephone = loja.Telefone,
                        TotalClient = loja.TotalCliente,
                        Url = loja.Url,
                        Type = loja.Tipo,
                        Username = loja.Usuario,
                        ZipCode = loja.Cep,
                        FirstAccess = loja.PrimeiroAcesso
                    };

                    lojaRequest.Document = lojaRequest.Document.ToReplaceCpfCnpj();
                    lojaRequest.CompanyCnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
                    lojaRequest.ZipCode = lojaRequest.ZipCode.ToReplaceCpfCnpj();
                    lojaRequest.CellPhone = lojaRequest.CellPhone.ToReplaceCpfCnpj();
                    lojaRequest.Telephone = lojaRequest.Telephone.ToReplaceCpfCnpj();

                    // Senha is copied as read from the source, without PreencherSenha. Ativo,
                    // AceitoRegulamento and Perfil are fixed whatever the source values are.
                    var lojaPostgreSql = new LojaPostgreSql
                    {
                        Id = lojaRequest.Id == new Guid() ? Guid.NewGuid() : lojaRequest.Id,
                        Cpf = !string.IsNullOrWhiteSpace(lojaRequest.Document) ? lojaRequest.Document : lojaRequest.CompanyCnpj,
                        Cnpj = lojaRequest.CompanyCnpj,
                        Celular = lojaRequest.CellPhone,
                        Telefone = lojaRequest.Telephone,
                        Ativo = true,
                        Email = lojaRequest.Email.ToLowerCase(),
                        Perfil = SettingsEnum.Perfil.ParceiroLojista,
                        DataNascimento = lojaRequest.BirthDate ?? new DateTime(1753, 1, 1),
                        ResponsavelCadastro = lojaRequest.AccountManager,
                        Sexo = (SettingsEnum.Sexo)lojaRequest.Sex,
                        PrimeiroNome = lojaRequest.FirstName,
                        Sobrenome = lojaRequest.Lastname,
                        AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                        AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                        AceitoRegulamento = true,
                        RazaoSocial = lojaRequest.CompanyName,
                        FcmToken = lojaRequest.FcmToken,
                        Usuario = lojaRequest.Username,
                        Url = lojaRequest.Url,
                        TotalCliente = lojaRequest.TotalClient,
                        Tipo = lojaRequest.Type,
                        Senha = lojaRequest.Password,
                        Logradouro = lojaRequest.Address,
                        Numero = lojaRequest.Number,
                        Complemento = lojaRequest.Complement,
                        Cidade = lojaRequest.City,
                        Bairro = lojaRequest.District,
                        Cep = lojaRequest.ZipCode,
                        Uf = lojaRequest.State,
                        Latitude = 0.0,
                        Longitude = 0.0
                    };

                    lojaPostgreSql.PreencherUsuario(lojaRequest);
                    lojaPostgreSql.PreencherApelido(lojaRequest);
                    lojaPostgreSql.PreencherEmail(lojaRequest);
                    lojaPostgreSql.PreencherSegmentoId(lojaRequest);
                    lojaPostgreSql.PreencherMembroNosEncontrouId(lojaRequest);
                    lojaPostgreSql.PreencherMembroFiliaisId(lojaRequest);

                    // Validation comes before the duplicate check, as in Adicionar.
                    LojaPostgreSqlValidation.Validar(lojaPostgreSql);


                    // The duplicate check here uses the e-mail instead of the username, so a store
                    // whose e-mail matches an existing username is skipped with 'Usuário já
                    // cadastrado.'
                    if (ValidarSeEmailJaCadastrado(lojaRequest.Email))
                    {
                        throw new Exception("Usuário já cadastrado.");
                    }

                    _lojaRepository.Adicionar(lojaPostgreSql);

                    var lojaId = lojaPostgreSql.Id;

                    // A successful copy is logged as the id followed by the company name.
                    Console.WriteLine(lojaId + " " + loja.RazaoSocial);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
