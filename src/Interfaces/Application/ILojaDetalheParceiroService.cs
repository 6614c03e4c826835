/*
 * Exposes a single operation, AdicionarOuAtualizar, over LojaDetalheParceiroPostgreSql entities.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;

    public interface ILojaDetalheParceiroService : IBaseAppService
    {
        void AdicionarOuAtualizar(LojaDetalheParceiroPostgreSql obj);
    }
}
