/*
 * Contract for MotorDePontoDisparoPostgreSql records: preparation and deletion steps, an
 * availability check per loja, updates and entity-based listing.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMotorDePontoDisparoRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        /// <summary>
        /// Delete and PrepararDisparoSaldo take no arguments, so their scope is set wholly by the
        /// implementation.
        /// </summary>
        void Delete();
        void PrepararDisparoSaldo();
        bool ExisteDisparoDisponivel(Guid lojaId);
        void Atualizar(MotorDePontoDisparoPostgreSql motor);
        IEnumerable<MotorDePontoDisparoPostgreSql> Listar(MotorDePontoDisparoPostgreSql motor);
    }
}
