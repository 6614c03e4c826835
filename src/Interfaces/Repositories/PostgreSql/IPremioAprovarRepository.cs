/*
 * Contract for PremioAprovarPostgreSql records. It covers listing prizes to approve or reject,
 * adding, updating, totals, lookup by id and a migration step, and every member takes a sample
 * entity. It extends no base repository interface.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IPremioAprovarRepository
    {
        /// <summary>
        /// BuscarPremiosParaAprovar and BuscarPremiosParaReprovar have the same signature, so only
        /// the method chosen tells them apart.
        /// </summary>
        IEnumerable<PremioAprovarPostgreSql> BuscarPremiosParaAprovar(PremioAprovarPostgreSql obj);
        void Adicionar(PremioAprovarPostgreSql obj);
        IEnumerable<PremioAprovarPostgreSql> ListarPor(PremioAprovarPostgreSql obj);
        void Atualizar(PremioAprovarPostgreSql obj);
        PremioAprovarPostgreSql ObterTotal(PremioAprovarPostgreSql obj);
        /// <summary>
        /// Returns one AprovarResgateViewModel, while BuscarPremiosPorDocumento returns a sequence
        /// of that same type.
        /// </summary>
        AprovarResgateViewModel BuscarPremios(PremioAprovarPostgreSql obj);
        IEnumerable<AprovarResgateViewModel> BuscarPremiosPorDocumento(PremioAprovarPostgreSql obj);
        PremioAprovarPostgreSql ObterPorId(PremioAprovarPostgreSql obj);
        void Migrar(PremioAprovarPostgreSql obj);
        IEnumerable<PremioAprovarPostgreSql> BuscarPremiosParaReprovar(PremioAprovarPostgreSql obj);
    }
}
