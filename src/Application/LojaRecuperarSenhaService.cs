/*
 * Issues, checks and deactivates LojaRecuperarSenha tokens. GerarToken fills and saves a token.
 * TokenValido checks the token's format, derives the store id from it and requires a matching
 * stored record. InvalidarToken finds the stored record and saves it with Ativo false. Obter and
 * InvalidarToken set Ativo to true on the caller's object before the lookup, so that object is
 * changed by the call.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaRecuperarSenhaService : ILojaRecuperarSenhaService
    {
        private readonly ILojaRecuperarSenhaRepository _lojaRecuperarSenhaRepository;

        public LojaRecuperarSenhaService(ILojaRecuperarSenhaRepository lojaRecuperarSenhaRepository)
        {
            _lojaRecuperarSenhaRepository = lojaRecuperarSenhaRepository;
        }

        public string GerarToken(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql)
        {
            // The token is filled on the entity before Validar, so validation covers it. The same
            // instance is then saved and its Token returned.
            lojaRecuperarSenhaPostgreSql.PreencherToken(lojaRecuperarSenhaPostgreSql);
            LojaRecuperarSenhaPostgreSqlValidation.Validar(lojaRecuperarSenhaPostgreSql);

            _lojaRecuperarSenhaRepository.AdicionarOuAtualizar(lojaRecuperarSenhaPostgreSql);

            return lojaRecuperarSenhaPostgreSql.Token;
        }

        public void InvalidarToken(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql)
        {
            lojaRecuperarSenhaPostgreSql.Ativo = true;
            var result = _lojaRecuperarSenhaRepository.Obter(lojaRecuperarSenhaPostgreSql);

            if (result == null)
            {
                // A plain Exception with this message is thrown when no record matches.
                throw new Exception("Nenhum token encontrado.");
            }

            result.Ativo = false;
            result.DataAlteracao = Util.DataHoraBrasilia;
            // The caller's ResponsavelCadastro is recorded as the author of this change.
            result.ResponsavelAlteracao = lojaRecuperarSenhaPostgreSql.ResponsavelCadastro;

            _lojaRecuperarSenhaRepository.AdicionarOuAtualizar(result);
        }

        public IEnumerable<LojaRecuperarSenhaPostgreSql> Listar(LojaRecuperarSenhaPostgreSql postgreSql)
        {
            // Passes the filter through unchanged; unlike Obter, it does not set Ativo.
            return _lojaRecuperarSenhaRepository.Listar(postgreSql);
        }

        public LojaRecuperarSenhaPostgreSql Obter(LojaRecuperarSenhaPostgreSql postgreSql)
        {
            postgreSql.Ativo = true;
            return _lojaRecuperarSenhaRepository.Obter(postgreSql);
        }

        public bool TokenValido(LojaRecuperarSenhaPostgreSql postgreSql)
        {
            // A token rejected by ValidarToken returns false before any lookup.
            var result = LojaRecuperarSenhaPostgreSqlValidation.ValidarToken(postgreSql);

            if (!result)
            {
                return result;
            }

            // MembroPaiId is filled from the token, then Obter looks up the record with Ativo set
            // to true. Reaching the final return means result is true.
            postgreSql.PreencherMembroPaiIdPorToken(postgreSql);

            var lojaRecuperarSenhaPostgreSql = Obter(postgreSql);

            if (lojaRecuperarSenhaPostgreSql == null)
            {
                return false;
            }

            return result;
        }
    }
}
