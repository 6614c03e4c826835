/*
 * Checks an invite request model, which must have both an e-mail and a custom message. Any missing
 * ones are listed together in one exception built by Settings.CampoObrigatorioNaoInformado, and
 * true is returned when both are present.
 */
using LordaVio.Shared.Data.Partners.Outros.Discourse.Models;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class DiscourseValidation
    {
        public static bool Validar(this InviteRequestModel obj)
        {
            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Email))
            {
                retorno.Add("E-mail");
            }
            // A message made only of whitespace counts as missing, just like a null or empty one.
            if (string.IsNullOrWhiteSpace(obj.CustomMessage))
            {
                retorno.Add("Mensagem");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
