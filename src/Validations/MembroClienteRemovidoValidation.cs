/*
 * Returns true only for a non-null removed-member record with a non-blank Document.
 */
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroClienteRemovidoValidation
    {
        public static bool Validar(this MembroClienteRemovido obj)
            => obj != null && !string.IsNullOrWhiteSpace(obj.Document);
    }
}
