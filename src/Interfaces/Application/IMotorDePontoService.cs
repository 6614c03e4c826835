/*
 * Declares the main contract over MotorDePontoPostgreSql records. Most operations take a
 * MotorDePontoViewModel, while query-style ones take a MotorDePontoFiltro or the entity itself.
 * Results come back as MotorDePontoResultPostgreSql, entities, sequences, Resultado, decimals or
 * dedicated view models.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMotorDePontoService
    {
        MotorDePontoResultPostgreSql AprovarResgateManual(MotorDePontoViewModel request);
        MotorDePontoDashboardViewModel ObterDadosParaDashboard(MotorDePontoPostgreSql request);
        IEnumerable<MotorDePontoPostgreSql> ListarClientesParaClassificar(MotorDePontoViewModel obj);
        IEnumerable<MotorDePontoPostgreSql> ListarResgatesParaAprovacao(MotorDePontoFiltro obj);
        IEnumerable<MotorDePontoPostgreSql> ListarPorResponsavelCadastro(MotorDePontoPostgreSql obj);
        MotorDePontoPostgreSql ObterPorPremioId(MotorDePontoViewModel request);
        /// <summary>
        /// EnviarRelatorioDiario and ReportDiarioInteracoes both take a DateTime as their only
        /// argument. The first returns nothing and the second returns a
        /// MotorDePontoReportDiarioInteracoesViewModel.
        /// </summary>
        void EnviarRelatorioDiario(DateTime dataFiltro);
        /// <summary>
        /// Takes no entity or view model, only the porcentagemDeConversao and pontos decimals, and
        /// returns a decimal.
        /// </summary>
        decimal CalcularValorEmDinheiro(decimal porcentagemDeConversao, decimal pontos);
        /// <summary>
        /// ObterPorOutroId is the only member here keyed by raw identifiers: it takes two Guids,
        /// storeId and otherId, rather than a view model or filter.
        /// </summary>
        MotorDePontoPostgreSql ObterPorOutroId(Guid storeId, Guid otherId);
        IEnumerable<MotorDePontoPostgreSql> ListarPorMembroPaiId(MotorDePontoFiltro obj);
        decimal ObterPontosAcumulado(MotorDePontoViewModel obj);
        void AprovarOuReprovar(MotorDePontoViewModel obj);
        /// <summary>
        /// ObterSaldo returns the same type as the credit and debit operations of
        /// IMotorDePontoInternoService, whose Saldo property is also of that type.
        /// </summary>
        MotorDePontoResultPostgreSql ObterSaldo(MotorDePontoViewModel obj);
        Resultado Extrato(MotorDePontoViewModel obj);
        Resultado ListarPor(MotorDePontoFiltro obj);

        /// <summary>
        /// Each operation from Cadastro through Resgatar maps a MotorDePontoViewModel to a
        /// MotorDePontoResultPostgreSql, so callers can handle all of their results the same way.
        /// </summary>
        MotorDePontoResultPostgreSql Cadastro(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql EnvioDeDepoimento(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql EnvioDeFoto(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Pesquisa(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql EnvioDeCupom(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Aniversario(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Compra(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql QuemIndico(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Indicacao(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Estornar(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql ResgatarPorParceiro(MotorDePontoViewModel request);
        MotorDePontoResultPostgreSql Resgatar(MotorDePontoViewModel request);
        /// <summary>
        /// ListarPorParaProcesso has the same MotorDePontoFiltro-to-Resultado signature as
        /// ListarPor.
        /// </summary>
        Resultado ListarPorParaProcesso(MotorDePontoFiltro obj);
        MotorDePontoReportDiarioInteracoesViewModel ReportDiarioInteracoes(DateTime data);

        /// <summary>
        /// Obsolete makes the compiler warn at every call site. Both marked members take the entity
        /// plus a porcentagemDeConversao decimal, the same rate argument that
        /// CalcularValorEmDinheiro receives.
        /// </summary>
        [Obsolete("Remover após migração")]
        void Migrar(MotorDePontoPostgreSql request, decimal porcentagemDeConversao);

        [Obsolete("Remover após migração")]
        void AtualizarValorCredito(MotorDePontoPostgreSql request, decimal porcentagemDeConversao);

    }
}
