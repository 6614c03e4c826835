/*
 * Contract that pairs a void token check with a login turning a LoginViewModel into an
 * Autenticacao.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILoginService
    {
        void ValidarAcesso(string token);
        Autenticacao Login(LoginViewModel login);
    }
}
