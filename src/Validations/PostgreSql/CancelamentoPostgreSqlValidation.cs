/*
 * Checks that a cancellation entity carries a store id other than Guid.Empty and a non-blank
 * registrant. It collects both missing labels before throwing one exception built by
 * Settings.CampoObrigatorioNaoInformado from the comma-joined list, and returns true when both are
 * present.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class CancelamentoPostgreSqlValidation
    {
        public static bool Validar(this CancelamentoPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
