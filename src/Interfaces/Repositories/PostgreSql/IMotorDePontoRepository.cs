/*
 * Main points-engine repository contract over MotorDePontoPostgreSql. It mixes entity-shaped
 * queries, MotorDePontoFiltro-based listings with matching totals, writes such as Adicionar,
 * AtualizarValorCredito and AprovarOuReprovar, and dashboard reads. Many dashboard members return
 * string rather than typed objects, so callers must parse that text themselves. Numeric results
 * use separate types: long for TotalIndicacoes, decimal for the saldo methods and double for
 * ObterNumeroDeClientesQueResgataram.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMotorDePontoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        MotorDePontoSaldoViewModel SaldoPendenteAprovar(MotorDePontoPostgreSql request);
        /// <summary>
        /// ObterDadosParaDashboard has three overloads. The entity version returns a
        /// MotorDePontoDashboardViewModel, while the Guid and Guid-plus-documento versions return
        /// string, so the argument types decide the result type.
        /// </summary>
        MotorDePontoDashboardViewModel ObterDadosParaDashboard(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarClientesParaClassificar(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarParaExportar(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarParaExportarResgates(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarResgatesParaAprovacao(MotorDePontoFiltro obj);
        MotorDePontoPostgreSql ObterPorPremioId(MotorDePontoPostgreSql request);
        /// <summary>
        /// Takes only a DateTime and no member Guid, unlike most members here.
        /// </summary>
        IEnumerable<MotorDePontoAcaoDiariaViewModel> AcoesDiarias(DateTime dataFiltro);
        void AtualizarValorCredito(MotorDePontoPostgreSql request);
        /// <summary>
        /// Obter is overloaded by a pair of Guids or by a sample entity.
        /// </summary>
        MotorDePontoPostgreSql Obter(Guid membroPaiId, Guid outroId);
        /// <summary>
        /// The tipo argument is an int here but a string in ListarHistorico.
        /// </summary>
        string ObterPontuacoesPor(Guid membroPaiId, int tipo);
        string ObterEvolucaoUltimos12MesesDashboard(Guid membroPaiId);
        string ObterTop5ClientesDashboard(Guid membroPaiId);
        string ObterDadosParaDashboard(Guid membroPaiId);
        long TotalIndicacoes(MotorDePontoPostgreSql request);
        decimal SaldoAcumuladoAteOMomento(MotorDePontoPostgreSql request);
        MotorDePontoPostgreSql Obter(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarTodos(MotorDePontoPostgreSql request);
        /// <summary>
        /// Returns an entity rather than a number, apparently paired with ListarTodos through the
        /// same request type.
        /// </summary>
        MotorDePontoPostgreSql ObterTotalListarTodos(MotorDePontoPostgreSql request);
        void Adicionar(MotorDePontoPostgreSql request);
        decimal Saldo(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> Listar(MotorDePontoPostgreSql request);
        /// <summary>
        /// ListarPor and ObterTotalPor take the same MotorDePontoFiltro, so one filter object can
        /// drive both a listing and its total.
        /// </summary>
        IEnumerable<MotorDePontoPostgreSql> ListarPor(MotorDePontoFiltro obj);
        IEnumerable<MotorDePontoPostgreSql> ListarPorMembroPaiId(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarHistorico(Guid membroPaiId, string tipo);
        IEnumerable<MotorDePontoPostgreSql> ListarIndicacoesPendentes();
        void AprovarOuReprovar(MotorDePontoPostgreSql request);
        MotorDePontoPostgreSql UltimaPontuacaoPor(MotorDePontoPostgreSql obj);
        string ObterDadosParaDashboard(Guid membroPaiId, string documento);
        MotorDePontoPostgreSql ObterTotalPor(MotorDePontoFiltro obj);
        string ObterNumeroDeClientesFieis(Guid membroPaiId);
        /// <summary>
        /// Also filters by MotorDePontoFiltro, but is a separate member from ListarPor.
        /// </summary>
        IEnumerable<MotorDePontoPostgreSql> ListarPorParaProcesso(MotorDePontoFiltro obj);
        double ObterNumeroDeClientesQueResgataram(Guid membroPaiId);
        IEnumerable<MotorDePontoPostgreSql> ListarPorResponsavelCadastro(MotorDePontoPostgreSql request);
        MotorDePontoReportDiarioInteracoesViewModel ReportDiarioInteracoes(MotorDePontoFiltro obj);
    }
}
