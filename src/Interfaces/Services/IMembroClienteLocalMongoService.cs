/*
 * Declares reads and an add for MembroCliente documents scoped by a membroPaiId, with lookups by
 * email or documento, skip-and-limit paging, a list by registration date, and an unscoped paged
 * list.
 */
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteLocalMongoService
    {
        #region Lista

        /// <summary>
        /// Takes membroPaiId as a string, while the other scoped methods here take a Guid.
        /// </summary>
        IList<MembroCliente> ListarParaEnvioBemVindo(string membroPaiId, int skip = 0, int limit = 20);
        
        IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, int skip, int limit);

        MembroCliente ObterPorEmail(Guid membroPaiId, string email);

        MembroCliente ObterPor(Guid membroPaiId, string documento);

        IList<MembroCliente> Listar(Guid membroPaiId, string documento = null, int skip = 0, int limit = 20);

        /// <summary>
        /// Unpaged counterpart of ListarPorMembroPaiId(Guid, int, int), with no skip or limit
        /// parameters.
        /// </summary>
        IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId);

        IList<MembroCliente> ListarPor(Guid membroPaiId, string documento);

        #endregion

        #region Gravar

        void Adicionar(MembroCliente document);

        #endregion

        /// <summary>
        /// Listar(int, int) has no membroPaiId, whereas the Listar(Guid, ...) overload above is
        /// scoped by one; both page with skip first, then limit.
        /// </summary>
        IList<MembroCliente> Listar(int skip, int limit);

        IList<MembroCliente> ListarPor(DateTime dataCadastro);
    }
}
