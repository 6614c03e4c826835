/*
 * Declares a contract keyed by a get-only SettingsEnum.App value. Its two operations each take a
 * membroPaiId Guid and a responsavelCadastro string and return nothing.
 */
using System;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPluginService
    {
        SettingsEnum.App App { get; }
        void CustomizarFidelidade(Guid membroPaiId, string responsavelCadastro);
        void CustomizarNps(Guid membroPaiId, string responsavelCadastro);
    }
}
