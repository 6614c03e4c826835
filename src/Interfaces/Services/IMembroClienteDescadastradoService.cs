/*
 * Declares storage for MembroClienteDescadastrado documents keyed by a string membroPaiId and an
 * email. It covers full and per-membroPaiId lists, a single lookup, add, removal by the same two
 * keys, and a SQL-to-Mongo migration.
 */
using LordaVio.Shared.Domain.Entities;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteDescadastradoService
    {
        IList<MembroClienteDescadastrado> Listar();

        IList<MembroClienteDescadastrado> ListarPor(string membroPaiId);

        MembroClienteDescadastrado ObterPor(string membroPaiId, string email);

        void Adicionar(MembroClienteDescadastrado document);

        void Remove(string membroPaiId, string email);

        void MigrarDoSqlParaMongo();
    }
}
