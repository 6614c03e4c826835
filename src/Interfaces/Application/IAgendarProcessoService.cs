/*
 * Scheduled-process contract: Listar takes an entity and returns a sequence of them; Adicionar
 * accepts a view model.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IAgendarProcessoService
    {
        IEnumerable<AgendarProcessoPostgreSql> Listar(AgendarProcessoPostgreSql obj);

        void Adicionar(AgendarProcessoViewModel obj);
    }
}
