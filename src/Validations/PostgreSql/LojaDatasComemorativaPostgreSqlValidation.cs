/*
 * Checks a store's commemorative date record for a store id, a name, a registrant, a date other
 * than DateTime.MinValue and a non-zero Chave. It throws one exception listing every missing label
 * and returns true otherwise.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaDatasComemorativaPostgreSqlValidation
    {
        public static bool Validar(this LojaDatasComemorativaPostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Nome))
            {
                retorno.Add("Nome");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            // DateTime.MinValue, the default DateTime value, counts as an unset date.
            if (obj.DataComemorativa == DateTime.MinValue)
            {
                retorno.Add("Data comemorativa");
            }
            
            // A zero Chave is also reported under the "Data comemorativa" label, so a record
            // missing both the date and the key shows that label twice.
            if (obj.Chave == 0)
            {
                retorno.Add("Data comemorativa");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }

            return true;
        }
    }
}
