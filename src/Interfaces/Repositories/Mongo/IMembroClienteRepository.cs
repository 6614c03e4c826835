/*
 * Has the same shape as IMembroClienteLocalRepository: the base Mongo contract for MembroCliente
 * plus GetListarNormalizarRegistros.
 */
using LordaVio.Shared.Domain.Entities;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Mongo
{
    public interface IMembroClienteRepository : IBaseMongoRepository<MembroCliente>
    {
        List<MembroCliente> GetListarNormalizarRegistros();
    }
}
