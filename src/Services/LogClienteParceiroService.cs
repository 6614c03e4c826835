/*
 * Wraps a LogClienteParceiro repository. List calls copy the repository's result into a list, and
 * add and remove pass straight through. MigrarParaCassandra reads saved items from the disk cache
 * service and replays each one through Adicionar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class LogClienteParceiroService : ILogClienteParceiroService
    {
        readonly ILogClienteParceiroRepository _logClienteParceiroRepository;
        readonly IDiscoCacheService _discoCacheService;

        public LogClienteParceiroService(ILogClienteParceiroRepository logClienteParceiroRepository, IDiscoCacheService discoCacheService)
        {
            _logClienteParceiroRepository = logClienteParceiroRepository;
            _discoCacheService = discoCacheService;
        }

        /// <summary>
        /// ToList runs the repository query here, so callers get a fixed list rather than a
        /// deferred sequence.
        /// </summary>
        public IList<LogClienteParceiro> Listar(int limit, int offset)
        {
            return _logClienteParceiroRepository.Listar(limit, offset).ToList();
        }

        public IList<LogClienteParceiro> Listar(LogClienteParceiro logClienteParceiroRequest)
        {
            return _logClienteParceiroRepository.Listar(logClienteParceiroRequest).ToList();
        }

        /// <summary>
        /// Calls AdicionarOuAtualizar rather than a plain add, so one entry point serves items the
        /// repository may already hold.
        /// </summary>
        public void Adicionar(LogClienteParceiro obj)
        {
            _logClienteParceiroRepository.AdicionarOuAtualizar(obj);
        }

        public void Remover(LogClienteParceiro obj)
        {
            _logClienteParceiroRepository.Remover(obj);
        }
        /// <summary>
        /// Items are added one at a time, in the order the cache returns them. If one Adicionar
        /// throws, the loop stops and the earlier items stay written.
        /// </summary>
        public void MigrarParaCassandra()
        {
            var items = _discoCacheService.Listar<LogClienteParceiro>("LogClienteParceiro.txt");
            foreach (var item in items)
            {
                Adicionar(item);
            }
        }
    }
}
