/*
 * Repository contract for MeusAplicativos that does not extend the base SQL repository. It lists
 * all rows, or those of one parent member optionally narrowed by an int tipo, and adds single
 * records.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMeusAplicativosRepository
    {
        IEnumerable<MeusAplicativos> Listar();
        /// <summary>
        /// Only this lookup has an awaitable form; its synchronous twin follows.
        /// </summary>
        Task<IEnumerable<MeusAplicativos>> ListarMembroPaiIdAsync(Guid membroPaiId);
        IEnumerable<MeusAplicativos> ListarMembroPaiId(Guid membroPaiId);
        IEnumerable<MeusAplicativos> ListarMembroPaiId(Guid membroPaiId, int tipo);
        void Adicionar(MeusAplicativos obj);
    }
}
