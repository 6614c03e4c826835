/*
 * Declares the same two PreencherChave overloads as IMotorDePontoChaveService. Here the contract
 * is keyed by a get-only SettingsEnum.TipoPontucacao value instead of SettingsEnum.Parceiros.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoChaveTipoService
    {
        SettingsEnum.TipoPontucacao TipoPontucacao { get; }
        void PreencherChave(MotorDePontoViewModel obj);
        void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request);
    }
}
