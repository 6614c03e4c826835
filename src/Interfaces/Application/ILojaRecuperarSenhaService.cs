/*
 * Contract for password-recovery records, with every member taking a LojaRecuperarSenhaPostgreSql.
 * GerarToken returns a string, TokenValido returns a bool, and InvalidarToken returns nothing;
 * there is also a listing and a single lookup.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaRecuperarSenhaService
    {
        string GerarToken(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql);
        void InvalidarToken(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql);
        /// <summary>
        /// The bool answer lets callers branch before any password update, without relying on
        /// InvalidarToken.
        /// </summary>
        bool TokenValido(LojaRecuperarSenhaPostgreSql postgreSql);
        IEnumerable<LojaRecuperarSenhaPostgreSql> Listar(LojaRecuperarSenhaPostgreSql postgreSql);
        LojaRecuperarSenhaPostgreSql Obter(LojaRecuperarSenhaPostgreSql postgreSql);
    }
}
