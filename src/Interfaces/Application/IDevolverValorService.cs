/*
 * Contract with a single operation, Devolver, taking a MotorDePontoViewModel and returning a
 * MotorDePontoResultPostgreSql.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IDevolverValorService
    {
        MotorDePontoResultPostgreSql Devolver(MotorDePontoViewModel obj);

    }
}
