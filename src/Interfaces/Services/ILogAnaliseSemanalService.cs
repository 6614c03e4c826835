/*
 * Contract over PostgreSql LogAnaliseSemanal entries. Paged listing takes limit before offset, the
 * reverse of ICupomUtilizadoService, and can be filtered by enviado and tipo. Entries can also be
 * listed by an example entry, added or removed, and MigrarParaCassandra takes no arguments.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogAnaliseSemanalService
    {
        IList<LogAnaliseSemanal> Listar(bool enviado, int tipo, int limit, int offset);
        IList<LogAnaliseSemanal> Listar(int limit, int offset);
        IList<LogAnaliseSemanal> Listar(LogAnaliseSemanal logAnaliseSemanalRequest);
        void Remover(LogAnaliseSemanal obj);
        void Adicionar(LogAnaliseSemanal obj);
        void MigrarParaCassandra();
    }
}
