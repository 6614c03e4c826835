/*
 * Queries Vindi transactions. Listar flattens each transaction into a view model with customer,
 * amount, status, gateway fields and payment method names. ListarTransacoes returns the same Vindi
 * response without reshaping. Both methods convert the view filter through Preencher before
 * calling the Vindi service.
 */
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels.Vindi;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiTransacaoService : BaseService, IVindiTransacaoService
    {
        private readonly TransacaoVindiService _transacaoVindiService;

        public VindiTransacaoService(TransacaoVindiService transacaoVindiService)
        {
            _transacaoVindiService = transacaoVindiService;
        }

        /// <summary>
        /// Because of the null-conditional chain, this returns null rather than an empty sequence
        /// when the response or its Transactions list is null. Otherwise the projection is deferred
        /// until the caller enumerates it.
        /// </summary>
        public IEnumerable<TransacaoVindiViewModel> Listar(FiltroTransacaoVindiViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroTransacaoVindiModel filtroModel);

            var data = _transacaoVindiService.Listar(filtroModel);

            return data?.Transactions?.Select(item => new TransacaoVindiViewModel
            {
                CustomerId = item.Customer.Id,
                Name = item.Customer.Name,
                Email = item.Customer.Email,
                Amount = item.Amount,
                GatewayMessage = item.GatewayMessage,
                Status = item.Status,
                PrintUrl = item.GatewayResponseFields?.PrintUrl,
                TokenTransaction = item.GatewayResponseFields?.TokenTransaction,
                TypeableBarcode = item.GatewayResponseFields?.TypeableBarcode,
                TransactionId = item.GatewayResponseFields?.TransactionId,
                CreatedAt = item.CreatedAt,
                PaymentNethodName = item.PaymentMethod.Name,
                PaymentNethodPublicName = item.PaymentMethod.PublicName,

            });
        }

        /// <summary>
        /// Returns the raw TransacaoVindiModel for callers that need fields the flattened view
        /// model does not carry.
        /// </summary>
        public TransacaoVindiModel ListarTransacoes(FiltroTransacaoVindiViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroTransacaoVindiModel filtroModel);

            var data = _transacaoVindiService.Listar(filtroModel);

            return data;
        }
    }
}
