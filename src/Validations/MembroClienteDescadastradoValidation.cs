/*
 * Returns true only for a non-null unsubscribed-member record whose Email is not blank.
 */
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroClienteDescadastradoValidation
    {
        public static bool Validar(this MembroClienteDescadastrado obj)
            => obj != null && !string.IsNullOrWhiteSpace(obj.Email);
    }
}
