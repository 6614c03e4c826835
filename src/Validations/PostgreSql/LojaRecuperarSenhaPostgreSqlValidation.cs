/*
 * Handles password-recovery records. Validar throws when the store id, the responsible user or the
 * token is missing. ValidarToken decodes the token and says whether its expiry still lies in the
 * future, returning false on any failure instead of throwing.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq; 

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaRecuperarSenhaPostgreSqlValidation
    {
        public static bool Validar(this LojaRecuperarSenhaPostgreSql obj)
        {
            var _erros = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");
            if (string.IsNullOrWhiteSpace(obj.Token))
                _erros.Add("Nome");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }

        public static bool ValidarToken(this LojaRecuperarSenhaPostgreSql obj)
        {
            var retorno = false;

            try
            {
                if (string.IsNullOrWhiteSpace(obj.Token))
                    return retorno;

                // The token goes from Base64 to a string, is decrypted by Util.DecryptOne, and is
                // then read as JSON into RecuperarSenhaTokenViewModel. Any exception in this chain
                // is caught below and yields false.
                var tokenEncriptado = Util.DecryptOne(obj.Token?.Base64ToString());
                var token = JsonConvert.DeserializeObject<RecuperarSenhaTokenViewModel>(tokenEncriptado);

                // A positive difference means token.Data is later than Util.DataHoraBrasilia, so
                // the token is still valid. A date equal to now or earlier falls through and
                // returns false.
                if ((token.Data - Util.DataHoraBrasilia).TotalMilliseconds > 0)
                    return true; 
            }
            catch (Exception)
            {
                retorno = false;
            }

            return retorno;
        }
    }
}
