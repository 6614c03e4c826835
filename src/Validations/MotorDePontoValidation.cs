/*
 * Checks for points-engine requests: a boolean test, two field checks that gather missing labels
 * and throw one Exception through Settings.CampoObrigatorioNaoInformado, and a helper that renders
 * a purchase-scoring configuration as readable text. Redeeming requires every field that scoring
 * requires plus a prize id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MotorDePontoValidation
    {
        /// <summary>
        /// Returns true when the request is null or a required value is blank, so true marks a
        /// failure here; the null test comes first, which avoids dereferencing a null request.
        /// </summary>
        public static bool Validar(this MotorDePonto obj)
            => obj == null || string.IsNullOrWhiteSpace(obj.Id.ToString()) || string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);

        public static bool ValidarParaPontuar(this MotorDePonto obj)
        {
            var list = new List<string>();

            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");
            // new Guid() equals Guid.Empty, so an unset store id is reported.
            if (obj.MembroPaiId == new Guid()) list.Add("Loja Id");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }

        public static bool ValidarParaResgatar(this MotorDePonto obj)
        {
            var list = new List<string>();

            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");
            if (obj.MembroPaiId == new Guid()) list.Add("Loja Id");
            if (!obj.PremioId.HasValue) list.Add("Prêmio Id");            

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }

        public static string Regra(ConfiguracoesParaPontuarPorCompra configuracao)
        {
            var regraStr = $"Simples: ({configuracao.ValorReal} em real(is)) = ({configuracao.ValorPonto} em ponto(s)) ";

            // The doubling rule is appended only when DinheiroPontoComDobro is set, and it follows
            // the HTML line-feed reference &#10;; the simple rule always ends with a space before
            // that appended part.
            if (configuracao.DinheiroPontoComDobro)
                regraStr += $"&#10;Acumulo em dobro: (acima de {configuracao.ValorRealAcimaComDobro} real(is)) = (cada 1 real é igual a {configuracao.ValorPontoAcimaComDobro} ponto(s))";

            return regraStr;
        }
    }
}
