/*
 * Contract that builds two dashboards for a membroPaiId, each returned as a string.
 */
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IDashboardService
    {
        string GerarDashboard(Guid membroPaiId);
        string GerarDashboardNps(Guid membroPaiId);
    }
}
