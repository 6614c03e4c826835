/*
 * Links the Kruzer partner group to coupon creation: Adicionar hands a newly constructed
 * CupomModels to the injected Kruzer CupomService.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class KruzerService : BaseParceiroService, IParceiroService
    {
        private readonly CupomService _cupomService;

        public KruzerService(CupomService cupomService)
        {
            _cupomService = cupomService;
        }

        /// <summary>
        /// Kruzer partner group id, read from the shared settings.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroKruzerId;

        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            _cupomService.Adicionar(new CupomModels());
        }
    }
}
