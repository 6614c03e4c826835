/*
 * Declares the contract for attendant records stored as AtendentePostgreSql: lookups by Guid or by
 * user string, creation and listing from an AtendenteViewModel, login returning an Autenticacao,
 * password recovery by user, token-based password update, and a menu returned as a string.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IAtendenteService
    {
        void ValidarAcesso(string token, AtendentePostgreSql atendente);
        AtendentePostgreSql ObterPor(Guid id);
        /// <summary>
        /// This string-keyed overload of ObterPor returns a sequence, unlike the Guid overload, so
        /// callers must handle zero or several matches.
        /// </summary>
        IEnumerable<AtendentePostgreSql> ObterPor(string usuario);
        void AtualizarSenhaPorToken(RecuperarSenhaViewModel recuperar);
        void RecuperarSenha(string usuario);
        string ObterMenu(AtendenteViewModel atendente);
        void Adicionar(AtendenteViewModel atendenteViewModel);
        IEnumerable<AtendentePostgreSql> ListarPor(AtendenteViewModel atendente);
        AtendentePostgreSql ObterPorUsuario(AtendenteViewModel atendente);
        Autenticacao Login(AtendenteViewModel atendente);
    }
}
