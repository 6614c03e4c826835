/*
 * Contract for MotorDePontoCreditoPostgreSql records: get, add and list, each taking an entity as
 * its criteria.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Unlike most of its neighbours, it extends no base repository interface.
    /// </summary>
    public interface IMotorDePontoCreditoRepository
    {
        MotorDePontoCreditoPostgreSql Obter(MotorDePontoCreditoPostgreSql obj);
        void Adicionar(MotorDePontoCreditoPostgreSql obj);
        IEnumerable<MotorDePontoCreditoPostgreSql> Listar(MotorDePontoCreditoPostgreSql obj);
    }
}
