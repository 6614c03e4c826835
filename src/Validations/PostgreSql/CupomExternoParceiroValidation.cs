/*
 * Checks the four required fields of an external partner coupon entity: store id, registrant,
 * Objeto and Chave. Missing labels are collected in check order and, if there are any, joined with
 * ", " into a single exception; otherwise it returns true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class CupomExternoParceiroValidation
    {
        public static bool Validar(this CupomExternoParceiroPostgreSql obj)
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

            // Objeto and Chave are tested as strings, so null, empty and whitespace-only values
            // are all rejected.
            if (string.IsNullOrWhiteSpace(obj.Objeto))
            {
                retorno.Add("Objeto");
            }

            if (string.IsNullOrWhiteSpace(obj.Chave))
            {
                retorno.Add("Chave");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }

            return true;
        }
    }
}
