/*
 * Contract for MotorDePontoDisparoBemVindoPostgreSql records. It offers listing and adding, plus
 * separate updates for EnviadoEmail, EnviadoFila and Observacao, so each can be written on its
 * own.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface IMotorDePontoDisparoBemVindoService : IBaseAppService
    {
        void AtualizarEnviadoEmail(MotorDePontoDisparoBemVindoPostgreSql motor);
        void AtualizarEnviadoFila(MotorDePontoDisparoBemVindoPostgreSql motor);
        void AtualizarObservacao(MotorDePontoDisparoBemVindoPostgreSql motor);
        IEnumerable<MotorDePontoDisparoBemVindoPostgreSql> Listar(MotorDePontoDisparoBemVindoPostgreSql motor);
        void Adicionar(MotorDePontoDisparoBemVindoPostgreSql request);
    }
}
