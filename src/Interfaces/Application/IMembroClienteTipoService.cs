/*
 * Declares a contract that pairs a get-only string Tipo with one operation that takes a
 * MembroClientePostgreSql and returns one.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMembroClienteTipoService
    {
        string Tipo { get; }
        MembroClientePostgreSql AdicionarOuAtualizar(MembroClientePostgreSql request);
    }
}
