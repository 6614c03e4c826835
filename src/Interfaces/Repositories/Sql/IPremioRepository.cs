/*
 * Repository contract for Premio: fetch one by id, list all or by parent member, and list by a
 * filter request.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IPremioRepository : IBaseSqlRepository<Premio>
    {
        Premio Obter(Guid id);
        IEnumerable<Premio> Listar(Guid membroPaiId);
        IEnumerable<Premio> Listar();
        /// <summary>
        /// Filtered by a Premio request, results come grouped in a dictionary keyed by long, each
        /// key holding a list.
        /// </summary>
        Dictionary<long, List<Premio>> Listar(Premio premioRequest);
        List<Premio> ListarCuponsJaResgatadosNaoUtilizados(Guid membroPaiId, Guid membroId);
    }
}
