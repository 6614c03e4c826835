/*
 * Works like the weekly analysis log service but for birthday log entries: paged and filtered
 * listing, add-or-update, removal, and a reload from a disk cache file.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class LogAniversarianteService : ILogAniversarianteService
    {
        private readonly ILogAniversarianteRepository _logAniversarianteRepository;
        private readonly IDiscoCacheService _discoCacheService;

        public LogAniversarianteService(ILogAniversarianteRepository logAniversarianteRepository, 
            IDiscoCacheService discoCacheService)
        {
            _logAniversarianteRepository = logAniversarianteRepository;
            _discoCacheService = discoCacheService;
        }

        public IList<LogAniversariante> Listar(int limit, int offset)
        {
            // The repository result is materialised with ToList before it is returned.
            return _logAniversarianteRepository.Listar(limit, offset).ToList();
        }

        public IList<LogAniversariante> Listar(LogAniversariante logAniversarianteRequest)
        {
            return _logAniversarianteRepository.Listar(logAniversarianteRequest).ToList();
        }

        public void Adicionar(LogAniversariante obj)
        {
            // Saving delegates to the repository's AdicionarOuAtualizar.
            _logAniversarianteRepository.AdicionarOuAtualizar(obj);
        }

        public void Remover(LogAniversariante obj)
        {
            _logAniversarianteRepository.Remover(obj);
        }

        public void MigrarParaCassandra()
        {
            // Reads the "LogAniversariante.txt" cache file and saves each entry through Adicionar
            // in file order, with one repository call per item.
            var listPostgreSql = _discoCacheService.Listar<LogAniversariante>("LogAniversariante.txt");

            foreach (var item in listPostgreSql)
            {
                Adicionar(item);
            }
        }
    }
}
