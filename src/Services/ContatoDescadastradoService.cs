/*
 * Wraps the injected ContatoDescadastrado SQL repository as a service whose single Listar call
 * returns whatever the repository yields for an empty filter entity.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class ContatoDescadastradoService : IContatoDescadastradoService
    {
        private readonly IContatoDescadastradoRepository _contatoDescadastradoRepository;

        public ContatoDescadastradoService(
            IContatoDescadastradoRepository contatoDescadastradoRepository
        )
        {
            _contatoDescadastradoRepository = contatoDescadastradoRepository;
        }

        public IEnumerable<ContatoDescadastrado> Listar()
        {
            // The filter is a new ContatoDescadastrado with every property at its default, so
            // which rows come back is decided by the repository.
            return _contatoDescadastradoRepository.Listar(new ContatoDescadastrado());
        }
    }
}
