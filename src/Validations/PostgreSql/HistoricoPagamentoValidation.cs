/*
 * Checks a payment history entry for store id, registrant, subscription id, subscription, plan
 * code and renewal date. It collects every missing label and throws a single exception from
 * Settings.CampoObrigatorioNaoInformado, and returns true when all six are present.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class HistoricoPagamentoValidation
    {
        public static bool Validar(this HistoricoPagamentoPostgreSql obj)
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

            // AssinaturaId is tested as a string, so a whitespace-only id counts as missing too.
            if (string.IsNullOrWhiteSpace(obj.AssinaturaId))
            {
                retorno.Add("Assinatura Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Assinatura))
            {
                retorno.Add("Assinatura");
            }

            if (string.IsNullOrWhiteSpace(obj.CodigoPlano))
            {
                retorno.Add("Código Plano");
            }

            // DataRenovacao is nullable and only a null value is reported; any date that has a
            // value passes.
            if (!obj.DataRenovacao.HasValue)
            {
                retorno.Add("Data Renovação");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
