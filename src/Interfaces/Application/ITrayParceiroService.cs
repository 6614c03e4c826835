/*
 * Declares two Tray calls, both taking an API address and a code, returning TrayInfoViewModel or
 * AuthTrayTokenViewModel.
 */
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ITrayParceiroService
    {
        TrayInfoViewModel Obter(string apiAddress, string code);
        AuthTrayTokenViewModel Login(string apiAddress, string code);
    }
}
