/*
 * Logs a user into the loyalty-program app and returns an Autenticacao, throwing
 * UnauthorizedAccessException with a localized message on every failure. Login builds a store
 * request from the credentials and sends internal users to LoginInterno. LoginInterno checks the
 * internal account and then loads the store named by StoreId; it returns early without the
 * app-active check. Other users go through store lookup by username and through LoginAtendente,
 * and a name found both as a store and as an attendant is rejected. The final step requires the
 * loyalty app to be active for the store id: the found store's id for store logins, or the login's
 * StoreId for attendant logins.
 */
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Autenticar
{
    public class FidelidadeService : BaseService, IAutenticarService
    {
        private readonly ILojaRepository _lojaPostgreSqlRepository;
        private readonly IUsuarioInternoService _usuarioInternoService;
        private readonly ILojaService _lojaService;
        private readonly IAtendenteService _atendenteService;
        private readonly IMeusAplicativosService _meusAplicativosService;
        private readonly JwtHelper _jwtHelper;

        public FidelidadeService(IUsuarioInternoService usuarioInternoService, ILojaService lojaService, ILojaRepository lojaPostgreSqlRepository,
            IMeusAplicativosService meusAplicativosService, IAtendenteService atendenteService)
        {
            _usuarioInternoService = usuarioInternoService;
            _lojaPostgreSqlRepository = lojaPostgreSqlRepository;
            _lojaService = lojaService;
            _atendenteService = atendenteService;
            _meusAplicativosService = meusAplicativosService;

            // The JWT helper is created per service instance, not injected, and is passed to both
            // AutenticacaoResponse calls.
            _jwtHelper = new JwtHelper();
        }

        public int Aplicativo => (int)SettingsEnum.App.ProgramaFidelidade;

        public Autenticacao Login(LoginViewModel login)
        {
            LojaPostgreSql request = new LojaPostgreSql();

            request.PreencherUsuario(login.Username, _localizers);
            request.PreencherSenha(login.Password);
            // The login's StoreId becomes request.Id. Internal and attendant logins keep this
            // value, while a store login replaces it with the found store's id.
            request.PreencherId(login.StoreId.ToGuid());
            request.Ativo = true;

            if (UtilsService.UsuarioInterno(login.Username, _localizers))
            {
                return LoginInterno(request);
            }

            var lojaPostgreSql = _lojaService.ObterPorUsuario(request.Usuario);

            // Runs before the store branch. If the username matches both a store and attendants it
            // throws, so whenever a store was found the autenticacao it sets out is null.
            LoginAtendente(login, lojaPostgreSql, out Autenticacao autenticacao, request.Id);

            if (Util.IsNotNull(lojaPostgreSql))
            {
                request.Perfil = lojaPostgreSql.Perfil;
                // From here on, both the credential check and the final app check use the found
                // store's id instead of the StoreId sent by the client.
                request.Id = lojaPostgreSql.Id;


                var meusAplicativosPostgreSql = new MeusAplicativosPostgreSql()
                {
                    MembroPaiId = lojaPostgreSql.Id,
                    Tipo = SettingsEnum.App.ProgramaFidelidade,
                    Ativo = lojaPostgreSql.Ativo,
                    CodigoHtmlParceiro = null,
                    CodigoHtmlParceiroExtra = null,
                    ResponsavelCadastro = request.Usuario,
                    ResponsavelAlteracao = request.Usuario,
                    DataCadastro = Util.DataHoraBrasilia,
                    DataAlteracao = Util.DataHoraBrasilia
                };

                // Runs before the credential check below. This means it happens on each login
                // attempt for a known store username, whether or not the password turns out to
                // match.
                _meusAplicativosService.AdicionarAppExtra(meusAplicativosPostgreSql);

                var lead = _lojaPostgreSqlRepository.Login(request);

                if (Util.IsNull(lead) || string.IsNullOrWhiteSpace(lead?.Usuario))
                {
                    throw new UnauthorizedAccessException(_localizers["usuarionaoencontrado"]);
                }

                // The third argument is taken from the username stored on the record, not from the
                // name the client typed.
                var resposta = AutenticacaoResponse(_jwtHelper, lead, UtilsService.UsuarioInterno(lead.Usuario, _localizers));
                var erros = new List<string>(0);
                autenticacao = CreateResponse(resposta, erros);
            }

            // Reached with a null result when the name matched neither a store nor an attendant,
            // or when the attendant login returned nothing usable.
            if (Util.IsNull(autenticacao) || string.IsNullOrWhiteSpace(autenticacao?.Username))
            {
                throw new UnauthorizedAccessException(_localizers["usuarionaoencontrado"]);
            }

            // Attendant logins have no store record, so a stub carrying the login's StoreId stands
            // in for the app check.
            if (Util.IsNull(lojaPostgreSql))
            {
                lojaPostgreSql = new LojaPostgreSql()
                {
                    Id = request.Id
                };
            }

            bool acesso = _meusAplicativosService.AppAtivo(new MeusAplicativosPostgreSql()
            {
                MembroPaiId = lojaPostgreSql.Id,
                Tipo = SettingsEnum.App.ProgramaFidelidade
            });

            // Valid credentials are still refused when the loyalty app is inactive for that store
            // id.
            if (!acesso)
            {
                throw new UnauthorizedAccessException(_localizers["desculpecontainativa"]);
            }

            return autenticacao;
        }

        /// <summary>
        /// Returns its result through the out parameter, which is null when no attendant has this
        /// username. It throws before any login attempt when the name also belongs to a store.
        /// </summary>
        private void LoginAtendente(LoginViewModel login, LojaPostgreSql lojaPostgreSql, out Autenticacao autenticacao, Guid storeId)
        {
            var atendentes = _atendenteService.ObterPor(login.Username);

            if (Util.IsNotNull(lojaPostgreSql) && Util.IsNotNull(atendentes) && atendentes.Any())
            {
                throw new UnauthorizedAccessException(_localizers["usuarioatendentedupliado"]);
            }

            Autenticacao autenticacaoAtendente = null;
            if (Util.IsNotNull(atendentes) && atendentes.Any())
            {
                autenticacaoAtendente = _atendenteService.Login(new AtendenteViewModel()
                {
                    Email = login.Username,
                    Password = login.Password,
                    StoreId = storeId
                });
            }

            autenticacao = autenticacaoAtendente;
        }

        /// <summary>
        /// The internal account is checked by email and password. The store is then loaded by the
        /// StoreId carried in lojaRequest.Id, and a missing store gives the lojanaoencontrada
        /// message.
        /// </summary>
        private Autenticacao LoginInterno(LojaPostgreSql lojaRequest)
        {
            var request = new UsuarioInternoPostgreSql()
            {
                Email = lojaRequest.Usuario,
                Senha = lojaRequest.Senha,
                Ativo = lojaRequest.Ativo
            };

            var usuarioInternoPostgreSql = _usuarioInternoService.Login(request);

            if (Util.IsNull(usuarioInternoPostgreSql) || string.IsNullOrWhiteSpace(usuarioInternoPostgreSql?.Email))
            {
                throw new UnauthorizedAccessException(_localizers["usuarionaoencontrado"]);
            }

            var lojaPostgreSql = _lojaService.ObterPorId(lojaRequest.Id);

            if (Util.IsNull(lojaPostgreSql) || string.IsNullOrWhiteSpace(lojaPostgreSql?.Usuario))
            {
                throw new UnauthorizedAccessException(_localizers["lojanaoencontrada"]);
            }

            // The loaded store takes the internal user's login as its Email and Usuario. The
            // internal user takes the store's Id. Both objects then feed the response built below.
            lojaPostgreSql.Email = lojaRequest.Usuario;
            lojaPostgreSql.Usuario = lojaRequest.Usuario;

            usuarioInternoPostgreSql.Id = lojaPostgreSql.Id;

            var resposta = AutenticacaoResponse(_jwtHelper, usuarioInternoPostgreSql, lojaPostgreSql);
            var erros = new List<string>(0);
            var autenticacao = CreateResponse(resposta, erros);

            if (Util.IsNull(autenticacao) || string.IsNullOrWhiteSpace(autenticacao?.Username))
            {
                throw new UnauthorizedAccessException(_localizers["usuarionaoencontrado"]);
            }

            return autenticacao;
        }
    }
}
