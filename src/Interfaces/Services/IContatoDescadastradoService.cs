/*
 * Read-only contract that lists ContatoDescadastrado records, with no filter or paging parameters.
 */
using LordaVio.Shared.Domain.Entities;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IContatoDescadastradoService
    {
        IEnumerable<ContatoDescadastrado> Listar();
    }
}
