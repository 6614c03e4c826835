/*
 * Declares the largest set of members in this group, over LojaPostgreSql and added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. It has lookups by entity, usuario, fcmToken and Guid,
 * listings filtered by LojaFiltro or cpfCnpj, several single-field Atualizar variants, and a
 * report that returns a LojaReportDiarioGestaoLojasViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AdicionarOld(LojaPostgreSql loja);
        /// <summary>
        /// There are two ListarPorCpfCnpj overloads. This one adds a bool ativo; leaving it out
        /// selects the one-argument overload below instead.
        /// </summary>
        IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj, bool ativo);

        void AtualizarPrimeiroAcesso(LojaPostgreSql request);

        IEnumerable<LojaPostgreSql> ListarPorPeriodo(LojaFiltro obj);
        IEnumerable<LojaPostgreSql> ListarLojasPorAtendente(string email);

        IEnumerable<LojaPostgreSql> Lojas();
        IEnumerable<LojaPostgreSql> ObterLojasDaLI();

        IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj);


        LojaPostgreSql ObterPorFcmToken(string fcmToken);

        void Atualizar(LojaPostgreSql loja);
        void AtualizarSenha(LojaPostgreSql loja);
        void Adicionar(LojaPostgreSql loja);
        void AtualizarTotalCliente(LojaPostgreSql request);

        LojaPostgreSql Login(LojaPostgreSql request);

        LojaPostgreSql ObterPorId(LojaPostgreSql obj);
        void AtualizarAtivo(LojaPostgreSql request);
        LojaPostgreSql ObterPorUsuario(string usuario);
        LojaPostgreSql ObterParceiroEDominio(Guid id);
        /// <summary>
        /// ObterTotalPor and ListarPor both take a LojaFiltro. ObterTotalPor returns a single
        /// LojaPostgreSql rather than a numeric type.
        /// </summary>
        LojaPostgreSql ObterTotalPor(LojaFiltro obj);
        IEnumerable<LojaPostgreSql> ListarPor(LojaFiltro obj);
        void AtualizarUsuario(LojaPostgreSql loja);

        LojaReportDiarioGestaoLojasViewModel ReportDiarioGestaoLojas(LojaFiltro obj);
    }
}
