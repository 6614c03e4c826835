/*
 * Declares internal-user login, which takes and returns a UsuarioInternoPostgreSql.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IUsuarioInternoService
    {
        UsuarioInternoPostgreSql Login(UsuarioInternoPostgreSql usuario);
    }
}
