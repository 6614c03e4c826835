/*
 * Declares adding and fetching ComunicacaoPostgreSql records, on top of the inherited generic SQL
 * reads.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IComunicacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(ComunicacaoPostgreSql obj);
        ComunicacaoPostgreSql Obter(ComunicacaoPostgreSql obj);
    }
}
