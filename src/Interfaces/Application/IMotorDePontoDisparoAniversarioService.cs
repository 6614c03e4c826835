/*
 * Contract for MotorDePontoDisparoAniversarioPostgreSql records. It allows listing and adding
 * them, plus three separate update operations touching EnviadoEmail, EnviadoFila and Observacao,
 * so each aspect can be changed independently.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface IMotorDePontoDisparoAniversarioService : IBaseAppService
    {
        void AtualizarEnviadoEmail(MotorDePontoDisparoAniversarioPostgreSql motor);
        void AtualizarEnviadoFila(MotorDePontoDisparoAniversarioPostgreSql motor);
        void AtualizarObservacao(MotorDePontoDisparoAniversarioPostgreSql motor);
        IEnumerable<MotorDePontoDisparoAniversarioPostgreSql> Listar(MotorDePontoDisparoAniversarioPostgreSql motor);
        void Adicionar(MotorDePontoDisparoAniversarioPostgreSql request);
    }
}
