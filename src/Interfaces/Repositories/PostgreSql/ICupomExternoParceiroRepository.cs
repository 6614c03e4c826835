/*
 * Declares storage of CupomExternoParceiroPostgreSql through example-entity lookups, a void
 * Validar, an existence check, add, fetch and list.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ICupomExternoParceiroRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<CupomExternoParceiroPostgreSql> ObterPor(CupomExternoParceiroPostgreSql obj);
        void Validar(CupomExternoParceiroPostgreSql obj);

        /// <summary>
        /// Answers with a bool rather than an entity, unlike Obter and ObterPor.
        /// </summary>
        bool JaCadastrado(CupomExternoParceiroPostgreSql obj);
        void Adicionar(CupomExternoParceiroPostgreSql obj);
        CupomExternoParceiroPostgreSql Obter(CupomExternoParceiroPostgreSql obj);
        IEnumerable<CupomExternoParceiroPostgreSql> Listar(CupomExternoParceiroPostgreSql obj);
    }
}
