/*
 * Declares a contract keyed by a get-only string Tipo. Its DebitoParceiro has the same signature
 * as the one in IMotorDePontoAprovarResgateManualService.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoTipoResgateService
    {
        string Tipo { get; }
        MotorDePontoResultPostgreSql DebitoParceiro(TipoResgateViewModel viewModel);
    }
}
