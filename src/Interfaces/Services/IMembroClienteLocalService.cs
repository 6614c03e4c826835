/*
 * Declares add, remove, list and report operations on PostgreSql MembroClienteLocal records. Lists
 * are filtered by a membroPaiId Guid, a documento string, both, or neither, and one list is paged.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteLocalService
    {
        /// <summary>
        /// Batch overload of Adicionar; the single-record overload is at the end of the interface.
        /// </summary>
        void Adicionar(IEnumerable<MembroClienteLocal> objs);

        /// <summary>
        /// Limit comes before offset.
        /// </summary>
        IList<MembroClienteLocal> Listar(int limit, int offset);

        RelatorioMembroClienteViewModel Relatorio();

        IList<MembroClienteLocal> Listar(Guid membroPaiId);

        IList<MembroClienteLocal> Listar(string documento);

        IList<MembroClienteLocal> Listar(Guid membroPaiId, string documento);

        IList<MembroClienteLocal> Listar();

        void Remover(MembroClienteLocal obj);

        void Adicionar(MembroClienteLocal obj);
    }
}
