/*
 * Declares only Obter and Adicionar over LojaIndicacaoPostgreSql, each taking the entity as its
 * sole argument, added to the members of IBasePostgreSqlWriteReadOnlyRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaIndicacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        LojaIndicacaoPostgreSql Obter(LojaIndicacaoPostgreSql obj);
        void Adicionar(LojaIndicacaoPostgreSql obj);

    }
}
