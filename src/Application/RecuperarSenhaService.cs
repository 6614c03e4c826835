/*
 * Handles password recovery for two kinds of account that log in with the same user name: store
 * accounts through ILojaService and attendant accounts through IAtendenteService. A name found as
 * both a store and an attendant is rejected as a duplicate before any change. ObterToken starts
 * recovery for whichever kind matches the name, and AlterarSenha sets the new password for the
 * store given by StoreId.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.ViewModels;
    using System;
    using System.Linq;

    /// <summary>
    /// Classe de serviço recuperar senha.
    /// </summary>
    /// <seealso cref="IRecuperarSenhaService" />
    public class RecuperarSenhaService : IRecuperarSenhaService
    {
        private readonly ILojaService _lojaService;
        private readonly IAtendenteService _atendenteService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecuperarSenhaService"/> class.
        /// </summary>
        /// <param name="lojaService">The loja service.</param>
        /// <param name="atendenteService">The atendente service.</param>
        public RecuperarSenhaService(ILojaService lojaService, IAtendenteService atendenteService)
        {
            _atendenteService = atendenteService;
            _lojaService = lojaService;
        }

        /// <summary>
        /// Alterars the senha.
        /// </summary>
        /// <param name="recuperar">The recuperar.</param>
        public void AlterarSenha(RecuperarSenhaViewModel recuperar)
        {
            // The store is found by id and its Usuario is copied into recuperar.Email, so the
            // token update below uses the store's login, or null when no store exists.
            var loja = this._lojaService.ObterPorId(recuperar.StoreId);

            recuperar.Email = loja?.Usuario;

            // Attendants are only looked up by the store's user name, so with no store this stays
            // null.
            var atendente = loja != null ? this._atendenteService.ObterPor(loja.Usuario) : null;

            // A user name held by a store and by one or more attendants stops the change here.
            if (loja != null && atendente != null && atendente.Any())
            {
                throw new Exception("Desculpe, este usuário está duplicado, informe o administrador para realizar a correção.");
            }

            if (atendente != null && atendente.Any())
            {
                this._atendenteService.AtualizarSenhaPorToken(recuperar);
            }

            // A missing or inactive store ends the call with an exception and its password is left
            // unchanged.
            if (loja == null || loja.Ativo == false)
            {
                throw new Exception("Desculpe, sua conta está inativa.");
            }

            if (loja != null && loja.Ativo == true)
            {
                _lojaService.AtualizarSenhaPorToken(recuperar);
            }
        }

        /// <summary>
        /// Obters the token.
        /// </summary>
        /// <param name="usuario">The usuario.</param>
        public void ObterToken(string usuario)
        {
            // Both kinds of account are looked up by the same user name.
            var loja = this._lojaService.ObterPorUsuario(usuario);
            var atendente = this._atendenteService.ObterPor(usuario);

            // Because the duplicate case throws here, at most one of the two branches below runs;
            // when neither matches, the method returns without doing anything.
            if (loja != null && atendente != null && atendente.Any())
            {
                throw new Exception("Desculpe, este usuário está duplicado, informe o administrador para realizar a correção.");
            }

            if (atendente != null && atendente.Any())
            {
                this._atendenteService.RecuperarSenha(usuario);
            }

            if (loja != null)
            {
                _lojaService.RecuperarSenha(usuario);
            }
        }
    }
}
