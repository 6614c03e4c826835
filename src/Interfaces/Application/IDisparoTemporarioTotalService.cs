/*
 * Application service contract returning the DisparoTemporarioTotal totals for one store id.
 */
using System;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IDisparoTemporarioTotalService : IBaseAppService
    {
        DisparoTemporarioTotalViewModel ObterTotal(Guid lojaId);
    }
}
