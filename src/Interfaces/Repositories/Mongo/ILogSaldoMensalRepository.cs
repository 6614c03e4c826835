/*
 * Mongo repository for LogSaldoMensal entries, with only the base operations.
 */
using LordaVio.Shared.Domain.Entities.Mongo;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Mongo
{
    public interface ILogSaldoMensalRepository : IBaseMongoRepository<LogSaldoMensal>
    {
    }
}
