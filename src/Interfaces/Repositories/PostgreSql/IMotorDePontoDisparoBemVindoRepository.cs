/*
 * Extends the base PostgreSQL repository contract with the same method set as the Aniversario
 * contract, for MotorDePontoDisparoBemVindoPostgreSql records. Each method takes one such record,
 * and only Listar returns anything: a sequence of them.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMotorDePontoDisparoBemVindoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AtualizarEnviadoEmail(MotorDePontoDisparoBemVindoPostgreSql motor);
        void AtualizarEnviadoFila(MotorDePontoDisparoBemVindoPostgreSql motor);
        void AtualizarObservacao(MotorDePontoDisparoBemVindoPostgreSql motor);
        IEnumerable<MotorDePontoDisparoBemVindoPostgreSql> Listar(MotorDePontoDisparoBemVindoPostgreSql motor);
        void Adicionar(MotorDePontoDisparoBemVindoPostgreSql request);
    }
}
