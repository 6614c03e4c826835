/*
 * Manages Vindi payment profiles. Creation builds its payload with Preencher, and queries convert
 * the view filter into a Vindi filter. Listar reshapes each returned profile into a flat view
 * model that carries customer, payment company and method names and a masked card number. Obter
 * returns Vindi's detail model without changes.
 */
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels.Vindi;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiPerfilDePagamentoService : BaseService, IVindiPerfilDePagamentoService
    {
        private readonly PerfilDePagamentoVindiService _perfilDePagamentoVindiService;

        public VindiPerfilDePagamentoService(PerfilDePagamentoVindiService perfilDePagamentoVindiService)
        {
            _perfilDePagamentoVindiService = perfilDePagamentoVindiService;
        }

        /// <summary>
        /// Despite the name, this always calls Adicionar on the Vindi service. No existing profile
        /// is looked up first.
        /// </summary>
        public void AdicionarOuAtualizar(PerfilDePagamentoAddVindiViewModel model)
        {
            model.Preencher(model);

            _perfilDePagamentoVindiService.Adicionar(model.PerfilDePagamentoAdd);
        }

        /// <summary>
        /// The Vindi request runs immediately. The projection to view models is a deferred Select,
        /// so it runs only when the caller enumerates the result.
        /// </summary>
        public IEnumerable<PerfilDePagamentoVindiViewModel> Listar(FiltroPerfilDePagamentoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroPerfilDePagamentoVindiModel filtroModel);

            var data = _perfilDePagamentoVindiService.Listar(filtroModel);

            return data.PaymentProfiles.Select(item => new PerfilDePagamentoVindiViewModel
            {
                Id = item.Id,
                CardExpiration = item.CardExpiration,
                Email = item.Customer.Email,
                Name = item.Customer.Name,
                CardName = item.HolderName,
                PaymentCompanyName = item.PaymentCompany.Name,
                PaymentMethodPublicName = item.PaymentMethod.PublicName,
                PaymentMethodName = item.PaymentMethod.Name,
                Status = item.Status,
                Type = item.PaymentMethod.Code,
                CustomerCode = item.Customer.Code,
                CardNumber = $"{item.CardNumberFirstSix}** **** {item.CardNumberLastFour}",
                CreatedAt = item.CreatedAt,
                UpdatedAt = item.UpdatedAt
            });
        }

        /// <summary>
        /// Fetches one payment profile's detail from Vindi after the filter conversion.
        /// </summary>
        public PaymentMethodPerfilDePagamentoDetalheVindiModel Obter(FiltroPerfilDePagamentoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroPerfilDePagamentoVindiModel filtroModel);

            return _perfilDePagamentoVindiService.Obter(filtroModel);
        }
    }
}
