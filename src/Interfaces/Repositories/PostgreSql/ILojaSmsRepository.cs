/*
 * Declares Adicionar, Listar and Obter over LojaSmsPostgreSql and extends no base interface.
 * Listar returns one entity, not a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaSmsRepository 
    {
        void Adicionar(LojaSmsPostgreSql obj);
        LojaSmsPostgreSql Listar(LojaSmsPostgreSql lojaSms);
        LojaSmsPostgreSql Obter(LojaSmsPostgreSql lojaSms);

    }
}
