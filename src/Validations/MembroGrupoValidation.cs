/*
 * Extension check returning true only when both ids are non-empty Guids and ResponsavelCadastro is
 * not blank.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroGrupoValidation
    {
        public static bool Validar(this MembroGrupo obj)
            => obj.MembroId != Guid.Empty && obj.GrupoParceiroId != Guid.Empty && !string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);
    }
}
