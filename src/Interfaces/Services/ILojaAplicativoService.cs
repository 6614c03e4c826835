/*
 * Exposes an int Aplicativo value and a Login that takes and returns a LojaPostgreSql.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILojaAplicativoService
    {
        int Aplicativo { get; }

        LojaPostgreSql Login(LojaPostgreSql lojaRequest);
    }
}
