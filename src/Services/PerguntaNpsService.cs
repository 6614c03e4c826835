/*
 * Fetches the NPS question set up for a parent member by delegating to the repository.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class PerguntaNpsService : IPerguntaNpsService
    {
        private readonly IPerguntaNpsRepository _perguntaNpsRepository;

        public PerguntaNpsService(IPerguntaNpsRepository perguntaNpsRepository)
        {
            _perguntaNpsRepository = perguntaNpsRepository;
        }

        /// <summary>
        /// Returns whatever the repository returns for the given parent member id.
        /// </summary>
        public PerguntaNps ListarPor(Guid membroPaiId)
            => _perguntaNpsRepository.ListarPor(membroPaiId);
    }
}
