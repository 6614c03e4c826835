/*
 * Mongo repository for MembroClienteDescadastrado, with only the base operations.
 */
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Mongo
{
    public interface IMembroClienteDescadastradoRepository : IBaseMongoRepository<MembroClienteDescadastrado>
    {
    }
}
