/*
 * Wraps the weekly analysis log repository for paged and filtered listing, saving and removal. It
 * also reloads entries from a disk cache file by passing each one back through Adicionar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class LogAnaliseSemanalService : ILogAnaliseSemanalService
    {
        private readonly ILogAnaliseSemanalRepository _logAnaliseSemanalRepository;
        private readonly IDiscoCacheService _discoCacheService;

        public LogAnaliseSemanalService(ILogAnaliseSemanalRepository logAnaliseSemanalRepository, 
            IDiscoCacheService discoCacheService)
        {
            _logAnaliseSemanalRepository = logAnaliseSemanalRepository;
            _discoCacheService = discoCacheService;
        }

        public IList<LogAnaliseSemanal> Listar(int limit, int offset)
        {
            // ToList runs the repository query once here, so callers get a materialised list
            // rather than a deferred sequence.
            return _logAnaliseSemanalRepository.Listar(limit, offset).ToList();
        }

        public IList<LogAnaliseSemanal> Listar(LogAnaliseSemanal logAnaliseSemanalRequest)
        {
            return _logAnaliseSemanalRepository.Listar(logAnaliseSemanalRequest).ToList();
        }

        public IList<LogAnaliseSemanal> Listar(bool enviado, int tipo, int limit, int offset)
        {
            return _logAnaliseSemanalRepository.Listar(enviado, tipo, limit, offset).ToList();
        }

        public void Adicionar(LogAnaliseSemanal logAnaliseSemanalRequest)
        {
            // Adding goes through the repository's AdicionarOuAtualizar, so a first save and a
            // re-save use the same call.
            _logAnaliseSemanalRepository.AdicionarOuAtualizar(logAnaliseSemanalRequest);
        }

        public void Remover(LogAnaliseSemanal logAnaliseSemanalRequest)
        {
            _logAnaliseSemanalRepository.Remover(logAnaliseSemanalRequest);
        }

        public void MigrarParaCassandra()
        {
            // Entries are read from "loganalisesemanal.txt" through the disk cache service and
            // saved one at a time, so a throw partway through leaves the earlier entries already
            // saved.
            var listPostgreSql = _discoCacheService.Listar<LogAnaliseSemanal>("loganalisesemanal.txt");

            foreach (var item in listPostgreSql)
            {
                Adicionar(item);
            }
        }
    }
}
