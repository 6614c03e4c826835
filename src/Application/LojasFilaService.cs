/*
 * Pages through LojasFilaPostgreSql rows by passing offset and limit straight to
 * ILojasFilaRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LojasFilaService : ILojasFilaService
    {
        private readonly ILojasFilaRepository _lojasFilaRepository;

        public LojasFilaService(ILojasFilaRepository lojasFilaRepository)
        {
            _lojasFilaRepository = lojasFilaRepository;
        }

        /// <summary>
        /// When the caller gives no limit, 1000 rows are requested starting at offset.
        /// </summary>
        public IEnumerable<LojasFilaPostgreSql> Listar(int offset, int limit = 1000)
        {
            return _lojasFilaRepository.Listar(offset, limit);   
        }
    }
}
