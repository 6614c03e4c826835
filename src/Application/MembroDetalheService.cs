/*
 * Stores member detail records by running the entity's PreencherConfiguracao on its own Resultado
 * before handing it to IMembroDetalheRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;

namespace LordaVio.Shared.Domain.Application
{
    public class MembroDetalheService : BaseService, IMembroDetalheService
    {
        private readonly IMembroDetalheRepository _membroDetalheRepository;

        public MembroDetalheService(IMembroDetalheRepository membroDetalheRepository)
        {
            _membroDetalheRepository = membroDetalheRepository;
        }

        public void Adicionar(MembroDetalhePostgreSql obj)
        {
            // This runs before the insert, so the repository receives the entity as
            // PreencherConfiguracao left it.
            obj.PreencherConfiguracao(obj.Resultado);

            _membroDetalheRepository.Adicionar(obj);
        }
    }
}
