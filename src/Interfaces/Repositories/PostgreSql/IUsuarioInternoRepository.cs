/*
 * Contract for UsuarioInternoPostgreSql users, with Login by sample entity and inactivation keyed
 * by an email string.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IUsuarioInternoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        UsuarioInternoPostgreSql Login(UsuarioInternoPostgreSql usuario);
        void InativarPorEmail(string email);
    }
}
