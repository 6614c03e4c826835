/*
 * Extends the base SQL repository for MotorDePontoDetalhe with one explicit Adicionar that returns
 * nothing.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMotorDePontoDetalheRepository : IBaseSqlRepository<MotorDePontoDetalhe>
    {
        void Adicionar(MotorDePontoDetalhe obj);
    }
}
