/*
 * Declares members over LojaDadosFinanceiroPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. It has two Atualizar variants, an Adicionar, and two
 * single-entity lookups: one taking an entity and one taking an assinaturaId string.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaDadosFinanceiroRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AtualizarAssinaturas(LojaDadosFinanceiroPostgreSql obj);
        /// <summary>
        /// The lookup is keyed by a bare string and returns one entity rather than a sequence.
        /// </summary>
        LojaDadosFinanceiroPostgreSql ObterPor(string assinaturaId);

        void AtualizarDataValidade(LojaDadosFinanceiroPostgreSql obj);

        LojaDadosFinanceiroPostgreSql Obter(LojaDadosFinanceiroPostgreSql obj);

        void Adicionar(LojaDadosFinanceiroPostgreSql obj);

    }
}
