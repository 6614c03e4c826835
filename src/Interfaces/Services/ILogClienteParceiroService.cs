/*
 * Declares the same shape as ILogAniversarianteService for LogClienteParceiro records: paged and
 * request-matched lists, add, remove, and a parameterless Cassandra migration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogClienteParceiroService
    {
        IList<LogClienteParceiro> Listar(int limit, int offset);

        IList<LogClienteParceiro> Listar(LogClienteParceiro logClienteParceiroRequest);

        void Remover(LogClienteParceiro obj);

        void Adicionar(LogClienteParceiro obj);

        void MigrarParaCassandra();
    }
}
