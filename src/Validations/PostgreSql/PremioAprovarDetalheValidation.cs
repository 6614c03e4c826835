/*
 * Checks one detail line of a prize approval. The store id, the record's own Id, PremioId,
 * PremioAprovarId and ResponsavelCadastro are required. The missing ones are reported together in
 * a single Exception built from their labels, and otherwise Validar returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
public static class PremioAprovarDetalheValidation
{	
		public static bool Validar(this PremioAprovarDetalhePostgreSql obj)
		{
			List<String> mensagens = new List<String>(0);

            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
			}
			// The record's own Id is reported under the label for the redemption id.
			if (obj.Id == default(Guid))
            {
                mensagens.Add("Id do resgate");
			}
			if (obj.PremioId == default(Guid))
            {
                mensagens.Add("Prêmio Id");
			}
			if (obj.PremioAprovarId == default(Guid))
            {
                mensagens.Add("Prêmio Aprovar Id");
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
