/*
 * Contract for app login services: Aplicativo gives the app as an int, and Login turns credentials
 * into an Autenticacao.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IAutenticarService : IBaseAppService
    {
        int Aplicativo { get; }
        Autenticacao Login(LoginViewModel login);
    }
}
