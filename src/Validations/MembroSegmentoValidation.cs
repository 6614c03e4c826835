/*
 * Returns true only when MembroId and SegmentoId differ from Guid.Empty and ResponsavelCadastro is
 * not blank.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroSegmentoValidation
    {
        public static bool Validar(this MembroSegmento obj)
            => obj.MembroId != Guid.Empty && obj.SegmentoId != Guid.Empty && !string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);
    }
}
