/*
 * Checks an internal user's credentials: Email and Senha must not be blank. Unlike the other
 * validators, Validar returns nothing. It signals failure only by throwing one Exception that
 * lists the missing labels.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;


namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
public static class UsuarioInternoPostgreSqlValidation
{
        public static void Validar(this UsuarioInternoPostgreSql obj)
        {
			List<String> mensagens = new List<String>(0);

            if (string.IsNullOrWhiteSpace(obj.Email))
            {
				mensagens.Add("E-mail");
			}
			if (string.IsNullOrWhiteSpace(obj.Senha))
			{
				mensagens.Add("Senha");
			}
			if (mensagens.Any())
			{
				throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
			}
		}
    }

}
