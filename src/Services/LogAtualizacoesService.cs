/*
 * Passes update-log operations straight to the repository: a migration trigger, paged listing by
 * parent member id, and single inserts.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class LogAtualizacoesService : ILogAtualizacoesService
    {
        private readonly ILogAtualizacoesRepository _logAtualizacoesRepository;

        public LogAtualizacoesService(ILogAtualizacoesRepository logAtualizacoesRepository)
        {
            _logAtualizacoesRepository = logAtualizacoesRepository;
        }

        public void Migrar()
        {
            _logAtualizacoesRepository.Migrar();
        }

        /// <summary>
        /// offset comes before limit here, but the repository takes limit first, so the arguments
        /// are swapped when forwarding; limit defaults to 10.
        /// </summary>
        public IEnumerable<LogAtualizacoesPostgreSql> Listar(Guid membroPaiId, int offset,  int limit = 10)
        {
            return _logAtualizacoesRepository.Listar(membroPaiId, limit, offset);
        }

        public void Adicionar(LogAtualizacoesPostgreSql request)
        {
            _logAtualizacoesRepository.Adicionar(request);
        }
    }
}
