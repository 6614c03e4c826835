/*
 * Contract for a points engine, where credit, debit and partner-debit operations each take a
 * MotorDePontoViewModel and return a MotorDePontoResultPostgreSql, next to a step that prepares a
 * redemption email.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoInternoIndicacaoService : IBaseAppService
    {
        /// <summary>
        /// Get-only, so callers can read the scoring kind but cannot change it through this
        /// interface.
        /// </summary>
        SettingsEnum.TipoPontucacao Tipo { get; }

        MotorDePontoResultPostgreSql Saldo { get; set; }

        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);

        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);

        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);

        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }
}
