/*
 * Authenticates a store for the Extra app. The public Login builds a store request from the
 * username and password. The private Login looks the store up through the repository, checks it
 * and its profile, and passes an Extra app record to AdicionarAppExtra. Control then returns to
 * the public overload, which requires the Extra app to be active and builds a JWT-based
 * Autenticacao. Both overloads share the repository, the app service and one JwtHelper created per
 * instance. Each check shown here throws UnauthorizedAccessException with a localized message when
 * it fails.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.Autenticar
{
    public class BufunfaExtraService : BaseService, IAutenticarService
    {
        private readonly ILojaRepository _lojaPostgreSqlRepository;
        private readonly JwtHelper _jwtHelper;
        private readonly IMeusAplicativosService _meusAplicativosService;
        public BufunfaExtraService(ILojaRepository lojaPostgreSqlRepository
            , IMeusAplicativosService meusAplicativosService
            )
        {
            _lojaPostgreSqlRepository = lojaPostgreSqlRepository;
            _meusAplicativosService = meusAplicativosService;
            _jwtHelper = new JwtHelper();
        }

        public int Aplicativo => (int)SettingsEnum.App.Extra;

        /// <summary>
        /// The order of steps matters: the store must pass both validations before
        /// AdicionarAppExtra is called. A store that is not found, or whose profile is refused,
        /// never reaches the app record.
        /// </summary>
        private LojaPostgreSql Login(LojaPostgreSql lojaRequest)
        {
            var loja = _lojaPostgreSqlRepository.Login(lojaRequest);

            if (!LojaPostgreSqlValidation.LojaValidaPostgreSql(loja))
                throw new UnauthorizedAccessException(_localizers["lojanaoencontrada"]);

            if (!LojaPostgreSqlValidation.ValidarPerfilLojaPostgreSql(loja))
                throw new UnauthorizedAccessException(_localizers["perfilsemacesso"]);

            // Ativo is copied from the store, so the app record takes the store's own active
            // state. The partner HTML fields are null, the requesting username is both creator and
            // editor, and both dates come from Util.DataHoraBrasilia.
            _meusAplicativosService.AdicionarAppExtra(new MeusAplicativosPostgreSql
            {
                MembroPaiId = loja.Id,
                Tipo = SettingsEnum.App.Extra,
                Ativo = loja.Ativo,
                CodigoHtmlParceiro = null,
                CodigoHtmlParceiroExtra = null,
                ResponsavelCadastro = lojaRequest.Usuario,
                ResponsavelAlteracao = lojaRequest.Usuario,
                DataCadastro = Util.DataHoraBrasilia,
                DataAlteracao = Util.DataHoraBrasilia,
            });

            return loja;
        }

        /// <summary>
        /// Username and password are set through the entity's own fill methods, and the private
        /// overload does the lookup. Valid credentials are still refused unless AppAtivo reports
        /// the Extra app as active for that store.
        /// </summary>
        public Autenticacao Login(LoginViewModel login)
        {
            var lojaRequest = new LojaPostgreSql();
            lojaRequest.PreencherUsuario(login.Username, _localizers);
            lojaRequest.PreencherSenha(login.Password);

            var loja = Login(lojaRequest);

            Autenticacao autenticacao = null;
            if (Util.IsNotNull(loja))
            {
                if (!_meusAplicativosService.AppAtivo(new MeusAplicativosPostgreSql { MembroPaiId = loja.Id, Tipo = SettingsEnum.App.Extra }))
                    throw new UnauthorizedAccessException(_localizers["desculpecontainativa"]);

                var info = AutenticacaoResponse(_jwtHelper, loja, false);
                var mensagens = new List<string>(0);
                autenticacao = CreateResponse(info, mensagens);
            }

            // A response with a blank Username is refused as not found, even when every earlier
            // check passed.
            if (Util.IsNull(autenticacao) || string.IsNullOrWhiteSpace(autenticacao?.Username))
                throw new UnauthorizedAccessException(_localizers["usuarionaoencontrado"]);

            return autenticacao;
        }
    }
}
