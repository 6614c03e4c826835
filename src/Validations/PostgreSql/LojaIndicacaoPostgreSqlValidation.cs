/*
 * Checks a store referral record for a registrant and a non-blank Configuracao. It throws one
 * exception naming whichever is missing and returns true otherwise.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaIndicacaoPostgreSqlValidation
    {
        /// <summary>
        /// No store id is checked here; the two text fields alone decide the outcome.
        /// </summary>
        public static bool Validar(this LojaIndicacaoPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            if (string.IsNullOrWhiteSpace(obj.Configuracao))
            {
                retorno.Add("Configurações");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
