/*
 * Checks a prize-coupon log record: the store id, Documento and ResponsavelCadastro must be set.
 * The missing ones are listed in one Exception via Settings.CampoObrigatorioNaoInformado, and
 * otherwise Validar returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;


namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
public static class PremioCupomLogPostgreSqlValidation
{
		public static bool Validar(this PremioCupomLogPostgreSql obj)
		{
			List<String> mensagens = new List<String>(0);

			if (obj.MembroPaiId == default(Guid))
			{
				mensagens.Add("Loja Id");
			}
			if (string.IsNullOrWhiteSpace(obj.Documento))
			{
				mensagens.Add("CPF/CNPJ");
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
