/*
 * Declares a contract over PremioCupomLogPostgreSql records in which every member except the
 * parameterless Migrar takes a PremioCupomLogViewModel. Listar, Obter and ObterRelatorio return
 * the generic Resultado, the other list operations return entity sequences, and the remaining
 * writes return nothing.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPremioCupomLogService
    {
        void MarcarCupomComoUtilizado(PremioCupomLogViewModel obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarParaDisparo(PremioCupomLogViewModel obj);
        void Migrar();
        Resultado Listar(PremioCupomLogViewModel obj);
        /// <summary>
        /// Unlike the Obter members of the other contracts here, this Obter returns Resultado
        /// rather than a single entity.
        /// </summary>
        Resultado Obter(PremioCupomLogViewModel obj);
        void Adicionar(PremioCupomLogViewModel obj);
        Resultado ObterRelatorio(PremioCupomLogViewModel obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarParaExportar(PremioCupomLogViewModel obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarCuponsNaoUtilizados(PremioCupomLogViewModel obj);
        IEnumerable<PremioCupomLogPostgreSql> ListarCuponsDooca(PremioCupomLogViewModel obj);
    }
}
