/*
 * Validar returns false instead of throwing when MembroPaiId is Guid.Empty or ResponsavelCadastro
 * is blank.
 */
using LordaVio.Shared.Domain.Entities;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class ConfiguracaoValidation
    {
        public static bool Validar(this Configuracao obj)
            => obj.MembroPaiId != Guid.Empty && !string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);
    }
}
