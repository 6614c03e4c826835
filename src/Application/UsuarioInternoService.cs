/*
 * Handles internal-user login and deactivation by email. Input checks run first, and then the work
 * is delegated to the PostgreSQL repository.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using System;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Application
{
    public class UsuarioInternoService : IUsuarioInternoService
    {
        private readonly IUsuarioInternoRepository _usuarioInternoRepository;

        public UsuarioInternoService(IUsuarioInternoRepository usuarioInternoRepository)
        {
            _usuarioInternoRepository = usuarioInternoRepository;
        }

        public UsuarioInternoPostgreSql Login(UsuarioInternoPostgreSql usuario)
        {
            // Validation runs before the repository lookup, so the repository only sees the user
            // after Validar returns.
            UsuarioInternoPostgreSqlValidation.Validar(usuario);

            return _usuarioInternoRepository.Login(usuario);
        }

        public void InativarPorEmail(string email)
        {
            // Null, empty and whitespace-only emails are rejected with a generic Exception before
            // any repository call.
            if (string.IsNullOrWhiteSpace(email))
            {
                throw new Exception("Informe o e-mail");
            }

            _usuarioInternoRepository.InativarPorEmail(email);
        }
    }
}
