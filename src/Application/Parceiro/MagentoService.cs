/*
 * Binds Magento to its partner group id through Parceiro and keeps the injected IMagentoService in
 * a field. Every other IParceiroService member comes from BaseParceiroService.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class MagentoService : BaseParceiroService, IParceiroService
    {
        private readonly IMagentoService _magentoService;

        public MagentoService(IMagentoService magentoService)
        {
            _magentoService = magentoService;
        }

        public Guid Parceiro => Settings.GrupoParceiroMagentoId;
    }
}
