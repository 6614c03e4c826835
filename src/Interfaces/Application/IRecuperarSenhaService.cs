/*
 * Declares password recovery as two operations: requesting a token by user string, and changing
 * the password.
 */
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IRecuperarSenhaService
    {
        void ObterToken(string usuario);
        void AlterarSenha(RecuperarSenhaViewModel recuperar);
    }
}
