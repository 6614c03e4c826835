/*
 * SQL contract for ContatoDescadastrado that adds a listing by sample entity to the generic base.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IContatoDescadastradoRepository : IBaseSqlRepository<ContatoDescadastrado>
    {
        IEnumerable<ContatoDescadastrado> Listar(ContatoDescadastrado request);
    }
}
