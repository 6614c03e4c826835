/*
 * Checks that a store quiz record names its store through MembroPaiId and has a
 * ResponsavelCadastro. It throws one Exception listing every missing label and otherwise returns
 * true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Packages.Common.Configurations; 

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaQuizPostgreSqlValidation
    {
        public static bool Validar(this LojaQuizPostgreSql obj)
        {
            var _erros = new List<string>(0);

            // Guid.Empty is the unset value, since a Guid cannot be null.
            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }
    }
}
