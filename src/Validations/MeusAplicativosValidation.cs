/*
 * Validates an app record by collecting a label for each missing required field, then throwing one
 * exception that lists them all, so the method either returns true or throws and never returns
 * false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MeusAplicativosValidation
    {
        public static bool Validar(this MeusAplicativosPostgreSql obj)
        {
            var list = new List<string>(0);

            // new Guid() equals Guid.Empty, so an unset parent id is reported as missing.
            if (obj.MembroPaiId == new Guid()) list.Add("Loja id");
            if (obj.Tipo == SettingsEnum.App.Undefined) list.Add("Tipo");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }
    }
}
