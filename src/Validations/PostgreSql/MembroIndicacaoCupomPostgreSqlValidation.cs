/*
 * Checks a referral coupon record for its document, coupon code, responsible user, and both store
 * and partner ids. It throws one Exception listing every missing label and otherwise returns true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class MembroIndicacaoCupomPostgreSqlValidation
    {
        public static bool Validar(this MembroIndicacaoCupomPostgreSql obj)
        {
            var _erros = new List<string>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
                _erros.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Cupom))
                _erros.Add("Código do cupom");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");
            // Both ids treat Guid.Empty as unset. They are tested after the text fields, so their
            // labels come last in the message.
            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");
            if (obj.ParceiroId == Guid.Empty)
                _erros.Add("Parceiro Id");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }
    }
}
