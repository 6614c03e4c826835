/*
 * Extends IBasePostgreSqlRepository closed over LogMembroCadastro. It adds six Listar overloads
 * that differ only by parameter types, a Remover, and an int-returning AdicionarOuAtualizar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogMembroCadastroRepository : IBasePostgreSqlRepository<LogMembroCadastro>
    {
        IEnumerable<LogMembroCadastro> Listar(bool enviado, int limit, int offset);
        IEnumerable<LogMembroCadastro> Listar(int limit, int offset);
        IEnumerable<LogMembroCadastro> Listar(Guid membroPaiId);
        IEnumerable<LogMembroCadastro> Listar(Guid membroPaiId, string documento);
        /// <summary>
        /// The static argument types choose the overload: a lone string selects this one, and a
        /// lone Guid selects the overload taking membroPaiId.
        /// </summary>
        IEnumerable<LogMembroCadastro> Listar(string documento);
        /// <summary>
        /// This parameterless overload takes no limit or offset, unlike the paged overloads above.
        /// </summary>
        IEnumerable<LogMembroCadastro> Listar();
        void Remover(LogMembroCadastro obj);
        int AdicionarOuAtualizar(LogMembroCadastro obj);  
    }
}
