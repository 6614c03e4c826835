/*
 * Declares the operations on PostgreSql LogAniversariante records: a paged list, a list matched
 * against a request entity, adding and removing a single record, and a parameterless Cassandra
 * migration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogAniversarianteService
    {
        /// <summary>
        /// Limit comes before offset here, which is the reverse of ILogAtualizacoesService.Listar.
        /// </summary>
        IList<LogAniversariante> Listar(int limit, int offset);

        IList<LogAniversariante> Listar(LogAniversariante logAniversarianteRequest);

        void Remover(LogAniversariante logAniversarianteRequest);

        void Adicionar(LogAniversariante logAniversarianteRequest);

        void MigrarParaCassandra();
    }
}
