/*
 * Declares a contract over PromocaoVtexPostgreSql records in which that entity is the argument to
 * every member and the return value of the three lookups. Adicionar returns nothing.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPromocaoVtexService
    {
        PromocaoVtexPostgreSql ObterPorPromocao(PromocaoVtexPostgreSql obj);
        PromocaoVtexPostgreSql ObterPor(PromocaoVtexPostgreSql obj);
        void Adicionar(PromocaoVtexPostgreSql obj);
        PromocaoVtexPostgreSql Obter(PromocaoVtexPostgreSql obj);
    }
}
