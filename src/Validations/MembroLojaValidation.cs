/*
 * Returns true only when MembroId and MembroPaiId differ from Guid.Empty and ResponsavelCadastro
 * is not blank.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroLojaValidation
    {
        public static bool Validar(this MembroLoja obj)
            => obj.MembroId != Guid.Empty && obj.MembroPaiId != Guid.Empty && !string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);
    }
}
