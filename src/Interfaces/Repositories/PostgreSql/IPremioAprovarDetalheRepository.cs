/*
 * Contract for PremioAprovarDetalhePostgreSql records: get, approve and add. It extends no base
 * repository interface.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IPremioAprovarDetalheRepository
    {
        PremioAprovarDetalhePostgreSql Obter(PremioAprovarDetalhePostgreSql obj);
        void Aprovar(PremioAprovarDetalhePostgreSql obj);
        void Adicionar(PremioAprovarDetalhePostgreSql obj);
    }
}
