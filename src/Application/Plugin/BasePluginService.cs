/*
 * Gives plugin services a BaseService subclass whose CustomizarFidelidade and CustomizarNps hooks
 * are empty virtual methods, so nothing happens unless a subclass overrides them.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Plugin
{
    public abstract class BasePluginService : BaseService
    {
        public virtual void CustomizarFidelidade(Guid membroPaiId, string responsavelCadastro) { }
        public virtual void CustomizarNps(Guid membroPaiId, string responsavelCadastro) { }
    }
}
