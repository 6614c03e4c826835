/*
 * Contract for PremioCategoriaSqlite rows offering only full listing, add and update, the same
 * shape as ISegmentoRepository and IMembroNosEncontrouRepository.
 */
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite
{
    public interface IPremioCategoriaRepository
    {
        IEnumerable<PremioCategoriaSqlite> ListarTodos();
        void Add(PremioCategoriaSqlite obj);
        void Update(PremioCategoriaSqlite obj);
    }
}
