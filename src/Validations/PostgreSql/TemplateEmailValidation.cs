/*
 * Checks an e-mail template before use. Conteudo, Tipo, the store id and ResponsavelCadastro are
 * required. The missing ones are listed together in one Exception via
 * Settings.CampoObrigatorioNaoInformado, and otherwise Validar returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;


namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
public static class TemplateEmailValidation
{
		public static bool Validar(this TemplateEmailPostgreSql obj)
		{
			List<String> mensagens = new List<String>(0);

            if (string.IsNullOrWhiteSpace(obj.Conteudo))
            {
				mensagens.Add("Contéudo");
			}
			// A Tipo of 0 counts as no template type chosen.
			if (obj.Tipo == 0)
			{
				mensagens.Add("Tipo");
			}
			if (obj.MembroPaiId == default(Guid))
			{
				mensagens.Add("Loja Id");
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
