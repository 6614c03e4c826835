/*
 * Extends the base PostgreSQL repository contract with methods over
 * MotorDePontoDisparoAniversarioPostgreSql records. Each method takes a single such record: three
 * void Atualizar methods, a void Adicionar, and Listar, which returns a sequence of them.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMotorDePontoDisparoAniversarioRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AtualizarEnviadoEmail(MotorDePontoDisparoAniversarioPostgreSql motor);
        void AtualizarEnviadoFila(MotorDePontoDisparoAniversarioPostgreSql motor);
        void AtualizarObservacao(MotorDePontoDisparoAniversarioPostgreSql motor);
        IEnumerable<MotorDePontoDisparoAniversarioPostgreSql> Listar(MotorDePontoDisparoAniversarioPostgreSql motor);
        void Adicionar(MotorDePontoDisparoAniversarioPostgreSql request);
    }
}
