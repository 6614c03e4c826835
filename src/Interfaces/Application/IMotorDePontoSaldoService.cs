/*
 * Points-balance queries built on a MotorDePontoViewModel, where ObterSaldo returns the balance as
 * a MotorDePontoResultPostgreSql and Extrato returns a generic Resultado.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoSaldoService : IBaseAppService
    {
        MotorDePontoResultPostgreSql ObterSaldo(MotorDePontoViewModel obj);

        Resultado Extrato(MotorDePontoViewModel obj);
    }
}
