/*
 * Declares seven point-engine interfaces with identical members, one per name: Aniversario,
 * Cadastro, Compra, Cupom, Depoimento, Estorno and Foto. Each exposes a Tipo of
 * SettingsEnum.TipoPontucacao and a settable Saldo result. Each also has credit, debit and
 * partner-debit operations that take a MotorDePontoViewModel and return
 * MotorDePontoResultPostgreSql, plus PrepararEmailDeResgate. Because the shapes match,
 * implementations are told apart only by which interface type they implement and the Tipo value
 * they return.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    /// <summary>
    /// Aniversario variant; its members are the same as in the six interfaces that follow.
    /// </summary>
    public interface IMotorDePontoInternoAniversarioService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        /// <summary>
        /// Saldo has a setter, so an implementation can keep a result on its instance between
        /// calls, and callers can overwrite it.
        /// </summary>
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Cadastro variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoCadastroService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Compra variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoCompraService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Cupom variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoCupomService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Depoimento variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoDepoimentoService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Estorno variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoEstornoService : IBaseAppService 
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }

    /// <summary>
    /// Foto variant, with members matching the Aniversario interface.
    /// </summary>
    public interface IMotorDePontoInternoFotoService : IBaseAppService
    {
        SettingsEnum.TipoPontucacao Tipo { get; }
        MotorDePontoResultPostgreSql Saldo { get; set; }
        MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj);
        MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj);
        void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail);
    }
}
