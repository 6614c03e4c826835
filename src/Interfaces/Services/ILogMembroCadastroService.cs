/*
 * Declares queries on LogMembroCadastro records filtered by an enviado flag, by a membroPaiId
 * Guid, by a documento string, by both, or by nothing, plus add, remove and a Cassandra migration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogMembroCadastroService
    {
        IList<LogMembroCadastro> Listar(bool enviado, int limit, int offset);

        /// <summary>
        /// Listar(int, int) and Listar(bool, int, int) differ only by the leading bool, and both
        /// take limit before offset.
        /// </summary>
        IList<LogMembroCadastro> Listar(int limit, int offset);

        IList<LogMembroCadastro> Listar(Guid membroPaiId);

        IList<LogMembroCadastro> Listar(string documento);

        IList<LogMembroCadastro> Listar(Guid membroPaiId, string documento);

        /// <summary>
        /// This parameterless overload takes no limit or offset.
        /// </summary>
        IList<LogMembroCadastro> Listar();

        void Remover(LogMembroCadastro obj);

        void Adicionar(LogMembroCadastro obj);

        void MigrarParaCassandra();
    }
}
