/*
 * Validar throws a plain Exception with a Portuguese message when the object is null, and after
 * that when Valor is blank.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class ConfiguracaoGeralValidation
    {
        public static void Validar(this ConfiguracaoGeral obj)
        {
            // The null check must come first so obj.Valor is never read on a null object.
            if (obj == null)
                throw new Exception("Informe a configuração.");

            if (string.IsNullOrWhiteSpace(obj.Valor))
                throw new Exception("Informe o valor.");
        }
    }
}
