/*
 * Checks for prize records: a boolean test over activity, name and ids, and a field check that
 * collects every missing label and throws one Exception built by
 * Settings.CampoObrigatorioNaoInformado.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Linq;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Validations
{
    public static class PremioValidation
    {
        /// <summary>
        /// Returns true whenever MembroPaiId or Id is a non-empty Guid; with both empty, it is true
        /// only for an inactive prize with a blank Nome.
        /// </summary>
        public static bool ValidarAtivo(this PremioPostgreSql obj)
          => !(obj.Ativo || !string.IsNullOrWhiteSpace(obj.Nome)) || obj.MembroPaiId != new Guid() || obj.Id != new Guid();

        public static bool Validar(this PremioPostgreSql obj)
        {
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Nome)) list.Add("Nome");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");
            if (obj.MembroPaiId == new Guid()) list.Add("Loja Id");
            // Zero or negative points are listed as missing, together with any blank fields.
            if (obj.Pontos <= decimal.Zero) list.Add("Pontos");
            if (obj.PremioCategoriaId == new Guid()) list.Add("Categoria");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }
    }
    
}
