/*
 * Manages the attendant accounts that belong to a store: creating or updating them, looking them
 * up, logging them in and resetting their passwords through an e-mailed token. Lookups build a
 * probe AtendentePostgreSql from the view model, with the e-mail lowercased and the store id in
 * MembroPaiId, and hand it to the repository. Login turns a matched record into an Autenticacao
 * that carries a JWT from the JwtHelper created in the constructor. Password reset takes two
 * calls: RecuperarSenha issues a token through the store password-recovery service and mails a
 * link, and AtendenteService later checks that token in AtualizarSenhaPorToken, rewrites the
 * password of each record found for the e-mail, then deactivates the token.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace LordaVio.Shared.Domain.Application
{
    public class AtendenteService : BaseService, IAtendenteService
    {
        private readonly IAtendenteRepository _atendenteRepository;
        private readonly ILojaService _lojaService;
        private readonly JwtHelper _jwtHelper;
        private readonly ILojaRecuperarSenhaService _lojaRecuperarSenhaService;
        private readonly IPreparaEmailService _preparaEmailService;

        public AtendenteService(IAtendenteRepository atendenteRepository, ILojaRecuperarSenhaService lojaRecuperarSenhaService, IPreparaEmailService preparaEmailService, ILojaService lojaService)
        {
            _atendenteRepository = atendenteRepository;
            _lojaRecuperarSenhaService = lojaRecuperarSenhaService;
            _lojaService = lojaService;
            _preparaEmailService = preparaEmailService;
            _jwtHelper = new JwtHelper();
        }

        /// <summary>
        /// Creates or updates the attendant for the e-mail and store in the view model. An e-mail
        /// already used as a store login is rejected first. ObterPorUsuario throws when Email is
        /// blank or StoreId is default, so both are required here. When it finds a record, that
        /// record is reused and updated instead of a new one being built.
        /// </summary>
        public void Adicionar(AtendenteViewModel atendenteViewModel)
        {
            if (_lojaService.ObterPorUsuario(atendenteViewModel.Email) != null)
                throw new Exception("Desculpe, este e-mail já está sendo utilizado por outro usuário.");

            AtendentePostgreSql novo = ObterPorUsuario(atendenteViewModel) ?? new AtendentePostgreSql
            {
                Ativo = atendenteViewModel.Active,
                DataAlteracao = atendenteViewModel.DataChange,
                ResponsavelAlteracao = atendenteViewModel.ResponsibleForChange,
                ResponsavelCadastro = atendenteViewModel.AccountManager,
                Nome = atendenteViewModel.Name.ToUpperCase(),
                MembroPaiId = atendenteViewModel.StoreId,
                Menu = atendenteViewModel.Menu
            };

            // These assignments run for found and new records alike, so the initializer only
            // contributes ResponsavelCadastro, MembroPaiId and Menu; its Ativo, Nome,
            // DataAlteracao and ResponsavelAlteracao are replaced here.
            novo.Ativo = atendenteViewModel.Active;
            novo.ResponsavelAlteracao = atendenteViewModel.AccountManager;
            novo.DataAlteracao = Util.DataHoraBrasilia;
            novo.Nome = atendenteViewModel.Name.ToUpperCase();
            // A blank Menu keeps the stored menu of a found record instead of clearing it.
            novo.Menu = !string.IsNullOrWhiteSpace(atendenteViewModel.Menu) ? atendenteViewModel.Menu : novo.Menu;

            // With no password given, the found record's Senha, already passed through
            // DecryptPassword by ObterPorUsuario, is fed back to PreencherSenha rather than a
            // blank value.
            atendenteViewModel.Password = !string.IsNullOrWhiteSpace(atendenteViewModel.Password) ? atendenteViewModel.Password : novo.Senha;

            novo.PreencherSenha(atendenteViewModel.Password);
            novo.PreencherUsuario(atendenteViewModel.Email);

            // Validation runs after every field is filled, so a failure throws before anything
            // reaches the repository.
            AtendentePostgreSqlValidation.Validar(novo);

            _atendenteRepository.Adicionar(novo);
        }

        public IEnumerable<AtendentePostgreSql> ListarPor(AtendenteViewModel atendente)
        {
            // A null or empty e-mail becomes an empty string so that ToLowerCase always receives a
            // string.
            atendente.Email = string.IsNullOrEmpty(atendente.Email) ? "" : atendente.Email;

            var sql = new AtendentePostgreSql
            {
                MembroPaiId = atendente.StoreId,
                Email = atendente.Email.ToLowerCase(),
                Ativo = atendente.Active
            };

            return _atendenteRepository.Listar(sql);
        }
        /// <summary>
        /// Returns only the Menu of the attendant matched by e-mail and store, or null when the
        /// repository finds none.
        /// </summary>
        public string ObterMenu(AtendenteViewModel atendente)
        {
            if (string.IsNullOrWhiteSpace(atendente.Email)) throw new Exception("Informe Email");
            if (atendente.StoreId == default) throw new Exception("Informe Loja Id");

            var atendentePostgreSql = new AtendentePostgreSql
            {
                Email = atendente.Email.ToLowerCase(),
                MembroPaiId = atendente.StoreId
            };

            return _atendenteRepository.ObterMenu(atendentePostgreSql)?.Menu;
        }
        /// <summary>
        /// Returns the records for an e-mail with no store in the probe and Ativo set to true; both
        /// password-reset steps use this lookup.
        /// </summary>
        public IEnumerable<AtendentePostgreSql> ObterPor(string usuario)
        {
            if (string.IsNullOrWhiteSpace(usuario)) throw new Exception("Informe Email");

            var sql = new AtendentePostgreSql
            {
                Email = usuario.ToLowerCase(),
                Ativo = true
            };

            return _atendenteRepository.ObterPorUsuario(sql);
        }

        public AtendentePostgreSql ObterPor(Guid id)
        {
            return _atendenteRepository.Obter(id);
        }

        /// <summary>
        /// Requires the same fields as ObterMenu. A found record's Senha is replaced in memory with
        /// its DecryptPassword result, and Adicionar relies on this when no new password is sent.
        /// </summary>
        public AtendentePostgreSql ObterPorUsuario(AtendenteViewModel atendente)
        {
            if (string.IsNullOrWhiteSpace(atendente.Email)) throw new Exception("Informe Email");
            if (atendente.StoreId == default) throw new Exception("Informe Loja Id");
            
            var atendentePostgreSql = new AtendentePostgreSql()
            {
                Email = atendente.Email.ToLowerCase(),
                MembroPaiId = atendente.StoreId
            };

            var atendenteRetorno = _atendenteRepository.Obter(atendentePostgreSql);

            if (atendenteRetorno != null)
                atendenteRetorno.Senha = atendenteRetorno.Senha.DecryptPassword();

            return atendenteRetorno;
        }

        /// <summary>
        /// The e-mail and password go through the same entity fill methods that Adicionar uses, so
        /// the repository compares values prepared the same way they were stored.
        /// </summary>
        public Autenticacao Login(AtendenteViewModel atendente)
        {
            AtendentePostgreSqlValidation.ValidarLogin(atendente);

            AtendentePostgreSql atendentePostgreSqlParametro = new AtendentePostgreSql();
            atendentePostgreSqlParametro.PreencherUsuario(atendente.Email);
            atendentePostgreSqlParametro.PreencherSenha(atendente.Password);

            AtendentePostgreSql atendentePostgreSql = _atendenteRepository.Login(atendentePostgreSqlParametro);

            if (atendentePostgreSql == null)
                throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");

            // An empty property list makes CreateResponse return the built Autenticacao itself,
            // unfiltered.
            var ret = AutenticacaoResponse(atendentePostgreSql);
            return CreateResponse(ret, new List<string>());
        }

        /// <summary>
        /// Throws only when the token passes IsAuthenticated and no attendant was supplied; a token
        /// that fails the check returns without throwing.
        /// </summary>
        public void ValidarAcesso(string token, AtendentePostgreSql atendente)
        {
            if (!_jwtHelper.IsAuthenticated(token)) return;
            if (atendente != null) return;

            throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");
        }

        public void RecuperarSenha(string usuario)
        {
            var atendentes = ObterPor(usuario);

            if (atendentes == null || !atendentes.Any() || !atendentes.Any(x => x.Ativo))
                throw new Exception("Nenhum usuário encontrado");

            // The first active record, in repository order, is the one the token and the e-mail
            // are built for.
            var atendente = atendentes.FirstOrDefault(x => x.Ativo);

            var token = _lojaRecuperarSenhaService.GerarToken(new LojaRecuperarSenhaPostgreSql
            {
                MembroPaiId = atendente.Id,
                Ativo = true,
                ResponsavelCadastro = atendente.Email
            });

            if (string.IsNullOrWhiteSpace(token))
                throw new Exception("Erro ao tentar gerar o token");

            // The link is the url_token_esqueci_senha environment value followed by ?token= and
            // the token, so that value is expected to carry no query string of its own.
            var emailStruct = _preparaEmailService.EsqueciSenhaAtentende(new PreparaEmailViewModel
            {
                EsqueciSenha = new EsqueciSenhaPreparaEmailViewModel
                {
                    Atendente = atendente,
                    Assunto = "Recuperacão de senha - Programa de Fidelidade LordaVio",
                    Token = RManager.GetEnvironmentVariable("url_token_esqueci_senha") + "?token=" + token
                }
            });

            SendMais.SendRawClient(emailStruct, _fileSetings, 1);
        }

        public void AtualizarSenhaPorToken(RecuperarSenhaViewModel recuperar)
        {
            AtendentePostgreSqlValidation.ValidarAlterarSenhaToken(recuperar);

            // Only the token's validity is checked; the e-mail whose records are updated comes
            // from the request, not from the token.
            var retorno = _lojaRecuperarSenhaService.TokenValido(new LojaRecuperarSenhaPostgreSql
            {
                Token = recuperar.Token,
                Ativo = true
            });

            if (!retorno)
                throw new Exception("Token inválido");

            var atendentes = ObterPor(recuperar.Email);

            if (atendentes == null || !atendentes.Any() || !atendentes.Any(x => x.Ativo))
                throw new Exception("Nenhum usuário encontrado");


            // Each returned record is validated and updated in turn, without filtering on Ativo.
            // If any step throws, earlier records keep their new password and the token stays
            // active, because invalidation comes after the loop.
            foreach (var atendente in atendentes)
            {
                atendente.ValidarAlterarSenha(recuperar.NewPassword, recuperar.ConfirmNewPassword);
                atendente.PreencherSenha(recuperar.NewPassword);
                atendente.DataAlteracao = Util.DataHoraBrasilia;
                atendente.ResponsavelAlteracao = recuperar.AccountManager;

                _atendenteRepository.AtualizarSenha(atendente);
            }

            _lojaRecuperarSenhaService.InvalidarToken(new LojaRecuperarSenhaPostgreSql
            {
                Token = recuperar.Token,
                Ativo = false,
                ResponsavelAlteracao = recuperar.AccountManager,
                ResponsavelCadastro = recuperar.AccountManager
            });
        }

        /// <summary>
        /// Name holds the attendant's Id and Role the Atendente profile number; the pair's Key is
        /// the token string and its Value the expiry, as AutenticacaoResponse reads them.
        /// </summary>
        private KeyValuePair<string, DateTime> GerarToken(AtendentePostgreSql sql)
        {
            return _jwtHelper.CriarToken(new ClaimsIdentity(new Claim[]
              {
                        new Claim(ClaimTypes.Name, sql.Id.ToString()),
                        new Claim(ClaimTypes.Role, ((int)Profile.Atendente).ToString()),
                        new Claim(ClaimTypes.Email, sql.Email),
              }));
        }

        private Autenticacao AutenticacaoResponse(AtendentePostgreSql sql)
        {
            var token = GerarToken(sql);
            sql.JwtToken = token.Key;
            // ExpiresIn is the configured lifetime in minutes: with _diasParaExpirar of 7,
            // TotalMinutes is 10080 and the string round trip parses back to 10080.
            var time = new TimeSpan(_jwtHelper._diasParaExpirar, 0, 0, 0);

            // Attendants get the store id from MembroPaiId, their own name as CompanyName, fixed
            // defaults for the store branding fields, and the default logo URL in both logo
            // fields.
            var autenticacao = new Autenticacao
            {
                AccessToken = sql.JwtToken,
                TokenType = "Jwt",
                Expired = token.Value,
                ExpiresIn = long.Parse(time.TotalMinutes.ToString()),
                MemberId = sql.Id,
                StoreId = sql.MembroPaiId,
                Username= sql.Email?.ToLowerCase(),
                ProfileId = (int)Profile.Atendente,
                CompanyName = sql.Nome,
                Background = "",
                BackgroundSecond = "",
                Color = "",
                ReportValue = false,
                CashBack = false,
                FirstAccess = false,
                Logo = Settings.UrlLogoPadrao,
                LogoImage = Settings.UrlLogoPadrao,
                Cnpj = "",
                PaymentOk = false,
                Internal = false
            };

            return autenticacao;
        }
    }
}
