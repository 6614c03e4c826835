/*
 * Wraps a LogMembroCadastro repository. Each Listar overload forwards its filters (the enviado
 * flag with paging, paging alone, a membroPaiId Guid, a documento, or both) and copies the result
 * into a list. Adds and removes pass through, and MigrarParaCassandra replays items from the
 * LogMembroCadastro.txt disk cache through Adicionar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class LogMembroCadastroService : ILogMembroCadastroService
    {
        readonly ILogMembroCadastroRepository _logMembroCadastroRepository;
        readonly IDiscoCacheService _discoCacheService;

        public LogMembroCadastroService(ILogMembroCadastroRepository logMembroCadastroRepository, IDiscoCacheService discoCacheService)
        {
            _logMembroCadastroRepository = logMembroCadastroRepository;
            _discoCacheService = discoCacheService;
        }

        /// <summary>
        /// With no filter or paging, this materializes every row the repository returns in one
        /// list.
        /// </summary>
        public IList<LogMembroCadastro> Listar()
        {
            return _logMembroCadastroRepository.Listar().ToList();
        }

        public IList<LogMembroCadastro> Listar(bool enviado, int limit, int offset)
        {
            return _logMembroCadastroRepository.Listar(enviado, limit, offset).ToList();
        }

        public IList<LogMembroCadastro> Listar(int limit, int offset)
        {
            return _logMembroCadastroRepository.Listar(limit, offset).ToList();
        }

        public IList<LogMembroCadastro> Listar(Guid membroPaiId)
        {
            return _logMembroCadastroRepository.Listar(membroPaiId).ToList();
        }

        public IList<LogMembroCadastro> Listar(string documento)
        {
            return _logMembroCadastroRepository.Listar(documento).ToList();
        }

        public IList<LogMembroCadastro> Listar(Guid membroPaiId, string documento)
        {
            return _logMembroCadastroRepository.Listar(membroPaiId, documento).ToList();
        }

        /// <summary>
        /// Uses AdicionarOuAtualizar, so replaying the cache file a second time goes through the
        /// same call as the first.
        /// </summary>
        public void Adicionar(LogMembroCadastro obj)
        {
            _logMembroCadastroRepository.AdicionarOuAtualizar(obj);
        }

        public void Remover(LogMembroCadastro obj)
        {
            _logMembroCadastroRepository.Remover(obj);
        }

        /// <summary>
        /// Each cached item goes through Adicionar in order. If one throws, later items are not
        /// processed and earlier ones stay written.
        /// </summary>
        public void MigrarParaCassandra()
        {
            var items = _discoCacheService.Listar<LogMembroCadastro>("LogMembroCadastro.txt");
            foreach (var item in items)
            {
                Adicionar(item);
            }
        }
    }
}
