/*
 * Declares a contract over MotorDePontoDisparoPostgreSql records. It mixes two parameterless
 * commands, Delete and PrepararDisparoSaldo, with a bool check keyed by the lojaId Guid and with
 * entity-based update and listing.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoDisparoService
    {
        void Delete();
        void PrepararDisparoSaldo();
        bool ExisteDisparoDisponivel(Guid lojaId);
        void Atualizar(MotorDePontoDisparoPostgreSql motor);
        IEnumerable<MotorDePontoDisparoPostgreSql> Listar(MotorDePontoDisparoPostgreSql motor);
    }
}
