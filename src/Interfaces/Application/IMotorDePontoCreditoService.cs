/*
 * Declares a contract in which each member takes a MotorDePontosCreditoViewModel. Creditar,
 * Estornar and Adicionar return nothing, and only Listar returns data, as a sequence of
 * MotorDePontoCreditoPostgreSql.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoCreditoService
    {
        void Creditar(MotorDePontosCreditoViewModel obj);
        void Estornar(MotorDePontosCreditoViewModel obj);
        void Adicionar(MotorDePontosCreditoViewModel obj);
        IEnumerable<MotorDePontoCreditoPostgreSql> Listar(MotorDePontosCreditoViewModel obj);
    }
}
