/*
 * Contract for DisparoTemporarioPostgreSql records: add, remove, list up to limit items, and a
 * per-loja total returned as a DisparoTemporarioViewModel.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IDisparoTemporarioService
    {
        /// <summary>
        /// A read-only SettingsEnum.TipoEmail. It is the only member that sets this contract apart
        /// from IDisparoTemporarioReportService.
        /// </summary>
        SettingsEnum.TipoEmail Tipo { get; }
        void Adicionar(DisparoTemporarioPostgreSql obj);
        void Remover(DisparoTemporarioPostgreSql obj);
        IEnumerable<DisparoTemporarioPostgreSql> Listar(int limit);
        DisparoTemporarioViewModel ObterTotal(Guid lojaId);
    }
}
