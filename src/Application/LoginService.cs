/*
 * Signs a user name in as either a store or an attendant, and validates a token against whichever
 * of the two its member id matches. The injected store and attendant services do the credential
 * and token checks. This class only picks which of them applies. Login throws with a user-facing
 * message instead of returning null.
 */
using System;
using System.Linq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class LoginService : BaseService, ILoginService
    {
        /// <summary>
        /// Created here rather than injected.
        /// </summary>
        private readonly JwtHelper _jwtHelper;
        private readonly ILojaService _lojaService;
        private readonly IUsuarioInternoService _usuarioInternoService;
        private readonly IAtendenteService _atendenteService;

        public LoginService(ILojaService lojaService, IUsuarioInternoService usuarioInternoService, IAtendenteService atendenteService)
        {
            _usuarioInternoService = usuarioInternoService;
            _atendenteService = atendenteService;
            _lojaService = lojaService;
            _jwtHelper = new JwtHelper();
        }

        public void ValidarAcesso(string token)
        {
            // A token the helper rejects ends the method without any lookup or exception.
            if (!_jwtHelper.IsAuthenticated(token)) return;

            var membroClienteId = _jwtHelper.ObterMembroClienteId(token);

            // The token's id is tried as an attendant first, and as a store only if no attendant
            // matches. If neither matches, no validation runs.
            var dadosAtendente = _atendenteService.ObterPor(Util.ToGuid(membroClienteId));
            if (dadosAtendente != null)
            {
                _atendenteService.ValidarAcesso(token, dadosAtendente);
                return;
            }

            var dadosLoja = _lojaService.ObterPorId(Util.ToGuid(membroClienteId));
            if (dadosLoja != null)
            {
                _lojaService.ValidarAcesso(token, dadosLoja);
            }
        }

        public Autenticacao Login(LoginViewModel login)
        {
            // UsuarioInterno comes from the base class. When it is true, the store login also
            // receives the request's app and store id.
            if (UsuarioInterno(login.Username))
            {
                var dadosUsuarioInternoLoja = _lojaService.Login(login.Username, login.Password, login.App, login.StoreId);
                if (dadosUsuarioInternoLoja == null || string.IsNullOrWhiteSpace(dadosUsuarioInternoLoja.Username))
                    throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");

                return dadosUsuarioInternoLoja;
            }
            else
            {
                var dadosLoja = _lojaService.ObterPorUsuario(login.Username);
                var dadosAtendente = _atendenteService.ObterPor(login.Username);

                // A name found both as a store and as one or more attendants is refused outright,
                // so the two assignments below never both run.
                if (dadosLoja != null && dadosAtendente != null && dadosAtendente.Any())
                    throw new Exception("Desculpe, este usuário está duplicado, informe o administrador para realizar a correção.");

                Autenticacao autenticacao = null;

                if (dadosAtendente != null && dadosAtendente.Any())
                    autenticacao = _atendenteService.Login(new AtendenteViewModel { Email = login.Username, Password = login.Password, StoreId = Guid.Empty });

                if (dadosLoja != null)
                    autenticacao = _lojaService.Login(login.Username, login.Password, login.App, login.StoreId);

                if (autenticacao == null || string.IsNullOrWhiteSpace(autenticacao.Username))
                    throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");

                return autenticacao;
            }
        }
    }
}
