/*
 * Contract for partner groups. The entity GrupoParceiroPostgreSql itself serves as the filter for
 * Listar and Obter and as the item passed to Adicionar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IGrupoParceiroService
    {
        IEnumerable<GrupoParceiroPostgreSql> Listar(GrupoParceiroPostgreSql viewModel);
        void Adicionar(GrupoParceiroPostgreSql obj);
        GrupoParceiroPostgreSql Obter(GrupoParceiroPostgreSql viewModel);
    }
}
