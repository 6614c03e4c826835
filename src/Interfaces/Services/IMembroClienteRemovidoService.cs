/*
 * Declares storage for MembroClienteRemovido documents keyed by a string membroPaiId and
 * documento: lists, a single lookup, a bool existence check, single and batch adds, removal, and a
 * paged Resultado query.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteRemovidoService
    {
        IList<MembroClienteRemovido> Listar();

        MembroClienteRemovido ObterPor(string membroPaiId, string documento);

        IList<MembroClienteRemovido> ListarPor(string membroPaiId);

        bool JaCadastrado(string membroPaiId, string documento);

        void Adicionar(MembroClienteRemovido document);

        void Adicionar(IList<MembroClienteRemovido> list);

        void Remove(string membroPaiId, string documento);

        /// <summary>
        /// A call ListarPor(x) with one string binds to the one-parameter overload that returns an
        /// IList, because it needs no default values. Adding documento, skip or limit reaches this
        /// Resultado overload.
        /// </summary>
        Resultado ListarPor(string membroPaiId, string documento = null, int skip = 0, int limit = 20);
    }
}
