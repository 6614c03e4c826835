/*
 * Checks that an internal coupon has a name, a description, a code and a registrant. It throws one
 * exception listing every missing label and returns true otherwise.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class CupomInternoValidation
    {
        /// <summary>
        /// No store id is checked here; the four text fields alone decide the outcome.
        /// </summary>
        public static bool Validar(this CupomInternoPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Nome))
            {
                retorno.Add("Nome do cupom");
            }

            if (string.IsNullOrWhiteSpace(obj.Descricao))
            {
                retorno.Add("Descrição do cupom");
            }

            if (string.IsNullOrWhiteSpace(obj.Codigo))
            {
                retorno.Add("Código do cupom");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            // Example: a blank Descricao and Codigo give the labels "Descrição do cupom, Código do
            // cupom", which are passed to Settings.CampoObrigatorioNaoInformado.
            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }

            return true;
        }
    }
}
