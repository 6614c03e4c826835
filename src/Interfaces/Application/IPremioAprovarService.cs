/*
 * Declares a contract over PremioAprovarPostgreSql records driven by PremioAprovarViewModel.
 * Aprovar and Reprovar are the only members that take an AprovarReprovarResgateViewModel instead.
 * Reads return single records, sequences, Resultado, or AprovarResgateViewModel items from
 * BuscarPremiosResgatados.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPremioAprovarService
    {
        PremioAprovarPostgreSql Obter(PremioAprovarViewModel premioAprovarViewModel);
        void Finalizar(PremioAprovarViewModel viewModel);
        IEnumerable<PremioAprovarPostgreSql> ListarParaAprovarOuReprovar( PremioAprovarViewModel viewModel);
        void Adicionar(PremioAprovarViewModel premioAprovarViewModel);
        /// <summary>
        /// Aprovar and Reprovar share one input type, so the same view model instance can be passed
        /// to either.
        /// </summary>
        void Aprovar(AprovarReprovarResgateViewModel obj);
        void Reprovar(AprovarReprovarResgateViewModel obj);
        void Migrar(PremioAprovarViewModel obj);
        Resultado ListarPor(PremioAprovarViewModel obj);
        void Atualizar(PremioAprovarViewModel premioAprovarViewModel);
        IEnumerable<AprovarResgateViewModel> BuscarPremiosResgatados(PremioAprovarViewModel premioAprovarViewModel);
        IEnumerable<PremioAprovarPostgreSql> ListarParaReprovar(PremioAprovarViewModel viewModel);
    }
}
