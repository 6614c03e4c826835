/*
 * Checks a rules record. App, the store id, Configuracao and ResponsavelCadastro are required. The
 * missing ones are reported together in one Exception via Settings.CampoObrigatorioNaoInformado,
 * and otherwise Validar returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;


namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
public static class RegrasPostgreSqlValidation
{
		public static bool Validar(this RegrasPostgreSql obj)
		{
			List<String> mensagens = new List<String>(0);

            // An App value of 0 counts as no application chosen.
            if (obj.App == 0)
            {
				mensagens.Add("Aplicativo");
			}
			if (obj.MembroPaiId == default(Guid))
			{
				mensagens.Add("Loja Id");
			}
			if (string.IsNullOrWhiteSpace(obj.Configuracao))
            {
				mensagens.Add("Configurações");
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
	}

}
