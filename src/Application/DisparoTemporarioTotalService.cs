/*
 * Returns a store's total-sent figure by delegating to the repository, which is handed the
 * language and localizer dictionary inherited from the base service when the service is built.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Application
{
    public class DisparoTemporarioTotalService : BaseService, IDisparoTemporarioTotalService
    {
        private readonly IDisparoTemporarioTotalRepository _disparoTemporarioTotalRepository;

        public DisparoTemporarioTotalService(IDisparoTemporarioTotalRepository disparoTemporarioTotalRepository)
        {
            _disparoTemporarioTotalRepository = disparoTemporarioTotalRepository;
            // Passes whatever the base class's _language and _localizers hold when this
            // constructor runs, so the repository works with the same language and message
            // dictionary as the service.
            _disparoTemporarioTotalRepository.SetLocalizers(_language, _localizers);
        }

        public DisparoTemporarioTotalViewModel ObterTotal(Guid lojaId)
        {
            return _disparoTemporarioTotalRepository.ObterTotal(lojaId);
        }
    }
}
