using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares fetch, add and list of GrupoParceiroPostgreSql. Unlike the other PostgreSql
    /// repositories here, it does not inherit a base repository interface.
    /// </summary>
    public interface IGrupoParceiroRepository
    {
        GrupoParceiroPostgreSql Obter(GrupoParceiroPostgreSql obj);
        void Adicionar(GrupoParceiroPostgreSql obj);
        IEnumerable<GrupoParceiroPostgreSql> Listar(GrupoParceiroPostgreSql obj);

    }
}
