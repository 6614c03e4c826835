/*
 * Declares members over IntegracaoPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. Most take an IntegracaoPostgreSql as input.
 * ObterDadosParaValidarPlanoDaLoja takes a Guid and returns a DadosPlanoPorLojaViewModel, and
 * ObterTotalPorParceiro takes no argument.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IIntegracaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
       

        DadosPlanoPorLojaViewModel ObterDadosParaValidarPlanoDaLoja(Guid membroPaiId);

        IEnumerable<IntegracaoPostgreSql> ListarPaginado(IntegracaoPostgreSql obj);

        /// <summary>
        /// The Obsolete attribute makes each call to Migrar compile with a warning that carries the
        /// attribute's message. It does not stop the call from compiling or running.
        /// </summary>
        [Obsolete("Remover após migração")]
        void Migrar();
        IEnumerable<IntegracaoPostgreSql> ListarPorParceiro(IntegracaoPostgreSql obj);
        IEnumerable<IntegracaoPostgreSql> Listar(IntegracaoPostgreSql obj);
     
        IntegracaoPostgreSql Obter(IntegracaoPostgreSql obj);
        void Adicionar(IntegracaoPostgreSql obj);
        TotalIntegracoesPostgreSql ObterTotalPorParceiro();

        void AtualizarTotalCliente(IntegracaoPostgreSql obj);

    }
}
