using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.EntityFramework.Admin;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.Plugin
{
    public abstract class BasePluginService : BaseService
    {
    }
}
