/*
 * Declares an internal service class with no members.
 */
namespace LordaVio.Shared.Domain.Services
{
    class MensagemAprovacaoService
    {
    }
}
