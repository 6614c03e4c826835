/*
 * Checks that a store script record has non-empty MembroPaiId and ParceiroId and a
 * ResponsavelCadastro. It gathers all missing labels into one thrown Exception and otherwise
 * returns true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums; 
using System;
using System.Collections.Generic;
using System.Linq; 

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaScriptPostgreSqlValidation
    {
        public static bool Validar(this LojaScriptPostgreSql obj)
        {
            var _erros = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");
            // Guid.Empty on either id counts as missing, and both ids can be reported together in
            // one message.
            if (obj.ParceiroId == Guid.Empty)
                _erros.Add("Parceiro Id");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");
            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }          
    }
}
