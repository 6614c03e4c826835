/*
 * Declares the contract for reading and adding MeusAplicativos records. The list calls take
 * nothing, a Guid, or a Guid plus an int.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMeusAplicativosService
    {
        IList<MeusAplicativos> Listar();

        /// <summary>
        /// This is the only asynchronous member, and it returns an IEnumerable rather than the
        /// IList the synchronous overloads return.
        /// </summary>
        Task<IEnumerable<MeusAplicativos>> ListarMembroPaiIdAsync(Guid membroPaiId);

        IList<MeusAplicativos> ListarMembroPaiId(System.Guid membroPaiId);

        IList<MeusAplicativos> ListarMembroPaiId(System.Guid membroPaiId, int tipo);

        void Adicionar(MeusAplicativos obj);
    }
}
