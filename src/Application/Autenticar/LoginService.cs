/*
 * Authenticates users and checks token access by choosing between the store service and the
 * attendant service. Login sends internal usernames straight to the store login. Other usernames
 * are looked up as both a store and an attendant, and a name found as both is rejected.
 * ValidarAcesso resolves the member id carried in a token, first as an attendant and then as a
 * store, and hands the check to the matching service.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Autenticar
{
    public class LoginService : BaseService, ILoginService
    {
        #region atributos

        /// <summary>
        /// Created in the constructor rather than injected, so each LoginService has its own helper
        /// instance.
        /// </summary>
        private readonly JwtHelper _jwtHelper;
        private readonly ILojaService _lojaService;
        private readonly IAtendenteService _atendenteService;

        #endregion atributos

        #region contrutor

        public LoginService(ILojaService lojaService, IAtendenteService atendenteService) : base()
        {
            this._atendenteService = atendenteService;
            this._lojaService = lojaService;
            this._jwtHelper = new JwtHelper();
        }

        #endregion contrutor

        #region métodos

        /// <summary>
        /// Returns silently when the token fails IsAuthenticated, and also when its member id
        /// matches neither an attendant nor a store; the real checks live in each service's own
        /// ValidarAcesso.
        /// </summary>
        public void ValidarAcesso(string token)
        {
            if (!this._jwtHelper.IsAuthenticated(token)) { return; }

            string membroId = this._jwtHelper.ObterMembroClienteId(token);

            // The attendant lookup comes first, so an id found as both an attendant and a store is
            // validated only as an attendant.
            AtendentePostgreSql atendente = this._atendenteService.ObterPor(Util.ToGuid(membroId));

            if (atendente != null)
            {
                this._atendenteService.ValidarAcesso(token, atendente);
            }
            else
            {
                LojaPostgreSql loja = this._lojaService.ObterPorId(Util.ToGuid(membroId));

                if (loja != null)
                {
                    this._lojaService.ValidarAcesso(token, loja);
                }
            }
        }

        /// <summary>
        /// Returns the Autenticacao from the store or attendant login, or throws a plain Exception
        /// when no login yields a non-blank Username.
        /// </summary>
        public Autenticacao Login(LoginViewModel login)
        {
            // Internal usernames skip the duplicate check and go to the store login with the
            // caller's App and StoreId.
            if (UsuarioInterno(login.Username))
            {
                var autenticacao = this._lojaService.Login(login.Username, login.Password, login.App, login.StoreId);

                if (autenticacao == null || string.IsNullOrWhiteSpace(autenticacao.Username))
                {
                    throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");
                }

                return autenticacao;
            }
            else
            {
                var loja = this._lojaService.ObterPorUsuario(login.Username);

                var atendente = this._atendenteService.ObterPor(login.Username);

                // A name held by a store and by at least one attendant is ambiguous, so login
                // stops instead of picking one.
                if (loja != null && atendente != null && atendente.Any())
                {
                    throw new Exception("Desculpe, este usuário está duplicado, informe o administrador para realizar a correção.");
                }

                Autenticacao autenticacao = null;

                if (atendente != null && atendente.Any())
                {
                    // Attendant logins ignore login.App and login.StoreId, and Guid.Empty is sent
                    // as the store id.
                    autenticacao = this._atendenteService.Login(new AtendenteViewModel
                    {
                        Email = login.Username,
                        Password = login.Password,
                        StoreId = Guid.Empty
                    });
                }

                // The duplicate case has already thrown, so at most one of the two login branches
                // runs.
                if (loja != null)
                {
                    autenticacao = this._lojaService.Login(login.Username, login.Password, login.App, login.StoreId);
                }

                // Also reached when neither lookup found the name, which leaves autenticacao null.
                if (autenticacao == null || string.IsNullOrWhiteSpace(autenticacao.Username))
                {
                    throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");
                }

                return autenticacao;
            }
        }

        #endregion métodos
    }
}
