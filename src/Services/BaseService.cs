/*
 * Domain-layer base class that adds nothing to Application.BaseService.
 */
using LordaVio.Shared.Domain.Application;

namespace LordaVio.Shared.Domain.Services
{
    public abstract class BaseService : Application.BaseService
    {
        protected BaseService() { }

    }
}
