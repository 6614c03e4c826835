/*
 * Two checks on a prize record. ValidarAtivo returns a flag and never throws. Validar collects the
 * labels of missing or invalid fields and throws one Exception through
 * Settings.CampoObrigatorioNaoInformado, and otherwise returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.Common.Configurations;

using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities;


namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
    public static class PremioPostgreSqlValidation
    {
        /// <summary>
        /// The result depends on Id only when the prize is active or has a non-blank Nome and
        /// MembroPaiId is unset. In that case it is true exactly when Id is set. Every other
        /// combination gives true.
        /// </summary>
        public static bool ValidarAtivo(this PremioPostgreSql obj)
        {
            if (obj.Ativo || string.IsNullOrWhiteSpace(obj.Nome) == false)
            {
                if (obj.MembroPaiId == default(Guid))
                {
                    return obj.Id != default(Guid);
                }
            }

            return true;
        }

        public static bool Validar(this PremioPostgreSql obj)
        {
            List<String> mensagens = new List<String>(0);

            if (string.IsNullOrWhiteSpace(obj.Nome))
            {
                mensagens.Add("Nome");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }
            // A Pontos value of zero or below is reported as missing, so a prize must cost at
            // least one point.
            if (obj.Pontos <= 0)
            {
                mensagens.Add("Pontos");
            }
            if (obj.PremioCategoriaId == default(Guid))
            {
                mensagens.Add("Categoria");
            }

            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;

        }
    }
    
    
}
