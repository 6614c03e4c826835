/*
 * Two checks for a prize-approval record, each collecting labels and throwing one Exception
 * through Settings.CampoObrigatorioNaoInformado when any are missing. Validar requires the store
 * id, Id and ResponsavelCadastro. ValidarParaListar is used before listing and requires the store
 * id and Documento.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    public static class PremioAprovarPostgreSqlValidation
    {
        public static bool Validar(this PremioAprovarPostgreSql obj)
        {
			List<String> mensagens = new List<String>(0);

			if (obj.MembroPaiId == default(Guid))
			{
				mensagens.Add("Loja Id");
			}
			if (obj.Id == default(Guid))
			{
				mensagens.Add("Id do resgate");
			}

			if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
			{
				mensagens.Add("Responsável cadastro");
			}
			if (mensagens.Any())
			{
				throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
			}

			return true;
		}

        public static bool ValidarParaListar(this PremioAprovarPostgreSql obj)
        {
			List<String> mensagens = new List<String>(0);

			if (obj.MembroPaiId == default(Guid))
			{
				mensagens.Add("Loja Id");
			}

			// Documento is tested only for null here, so an empty or whitespace string passes,
			// unlike the blank checks used elsewhere.
			if (obj.Documento == null)
			{
				mensagens.Add("Documento");
			}

			if (mensagens.Any())
			{
				throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
			}

			return true;
		}
    }

}
