/*
 * Validates store level records with three methods of decreasing strictness. Validar requires a
 * store id, a level name, a registrant and a positive Nivel; ValidarObter requires a store id and
 * a Nivel in range; ValidarListar requires only the store id. Each collects labels and either
 * throws one Settings.CampoObrigatorioNaoInformado exception or returns true.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaNivelPostgreSqlValidation
    {
        public static bool Validar(this LojaNivelPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Nome))
            {
                retorno.Add("Nome do nível");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            // Zero and negative levels are both rejected here, whereas ValidarObter tests for zero
            // and for values above 5.
            if (obj.Nivel <= 0)
            {
                retorno.Add("Nível");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }

        public static bool ValidarObter(this LojaNivelPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            // A Nivel of 0 is reported as the missing "Nível" field.
            if (obj.Nivel == 0)
            {
                retorno.Add("Nível");
            }

            // A level above 5 adds a full sentence instead of a field label, but it still goes
            // through CampoObrigatorioNaoInformado with the other labels; levels 1 to 5 pass both
            // checks.
            if (obj.Nivel > 5)
            {
                retorno.Add("Nível inexistente. Informe um nível de 1 a 5");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }

        public static bool ValidarListar(this LojaNivelPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
            return true;
        }
    }
}
