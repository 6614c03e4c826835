/*
 * Contract for PremioCupomLogPostgreSql coupon logs. It covers marking coupons as used, listings
 * for dispatch, reports, export and unused prizes, inserts, and a parameterless Migrar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IPremioCupomLogRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        void MarcarCupomComoUtilizado(PremioCupomLogPostgreSql obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarParaDisparo(PremioCupomLogPostgreSql obj);
        void Migrar();
        IEnumerable<PremioCupomLogPostgreSql> Listar(PremioCupomLogPostgreSql obj);
        /// <summary>
        /// Obter here returns a sequence, not a single entity, so callers must enumerate it.
        /// </summary>
        IEnumerable<PremioCupomLogPostgreSql> Obter(PremioCupomLogPostgreSql obj);
        void Adicionar(PremioCupomLogPostgreSql obj);
        IEnumerable<PremioCupomLogPostgreSql> ObterRelatorio(PremioCupomLogPostgreSql obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarParaExportar(PremioCupomLogPostgreSql obj);
        IEnumerable<PremioCupomLogPostgreSql> ObterPremiosNaoUtilizados(PremioCupomLogPostgreSql obj);
        /// <summary>
        /// Takes the same entity criteria as the other listings but is a separate member.
        /// </summary>
        IEnumerable<PremioCupomLogPostgreSql> ListarCuponsDooca(PremioCupomLogPostgreSql obj);
    }
}
