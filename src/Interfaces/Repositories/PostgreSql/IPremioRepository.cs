/*
 * Contract for PremioPostgreSql prizes: add, list in several ways, fetch active or by id, update
 * the image, inactivate, summarise into a VerificacaoPremiosViewModel, and produce a top-5
 * dashboard string.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IPremioRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AtualizarImagem(PremioPostgreSql obj);
        /// <summary>
        /// Returns a string, not typed prizes.
        /// </summary>
        string ObterTop5ParaODashboard(Guid membroPaiId);
        PremioPostgreSql ObterAtivoPor(PremioPostgreSql obj);
        IEnumerable<PremioPostgreSql> ListarPor(PremioPostgreSql obj);
        PremioPostgreSql ObterId(PremioPostgreSql obj);
        void Adicionar(PremioPostgreSql obj);
        IEnumerable<PremioPostgreSql> Listar(PremioPostgreSql obj);
        /// <summary>
        /// atualizandoManualmente defaults to false. C# compiles default values into each call
        /// site, so changing the default needs callers to be recompiled.
        /// </summary>
        void Inativar(Guid membroPaiid, Guid premiocategoriaid, bool atualizandoManualmente = false);
        IEnumerable<PremioPostgreSql> ListarPorMembroPaiId(PremioPostgreSql obj);
        VerificacaoPremiosViewModel ResumoDosPremios(PremioPostgreSql obj);
        IEnumerable<PremioPostgreSql> ListarParaResgate(PremioPostgreSql obj);
    }
}
