/*
 * Registers a credit-card token as the default payment method of the partner customer given by
 * SubscriptionStoreId and returns the created method. With no card, or with a blank token, nothing
 * is sent and an empty MeioDePagamentoModels is returned.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Application.Assinatura
{
    public class MeioDePagamentoService : IAssinaturaParceiroService
    {
        private readonly Data.Partners.Outros.Iugu.Services.MeioDePagamentoService _meioDePagamentoService;

        public MeioDePagamentoService(Data.Partners.Outros.Iugu.Services.MeioDePagamentoService meioDePagamentoService)
        {
            _meioDePagamentoService = meioDePagamentoService;
        }

        public string Tipo { get => "pagamento"; }

        public object Obter(LojaDadosFinanceiroViewModel viewModel)
        {
            var result = new MeioDePagamentoModels();

            // Both checks guard the call: a missing card and a blank token each skip it.
            if (viewModel.CreditCard != null &&
                !string.IsNullOrWhiteSpace(viewModel.CreditCard.Token))
            {
                result = _meioDePagamentoService.Criar(new MetodoMeioDePagamentoModels
                {
                    description = "PAGAMENTO POR CARTÃO DE CRÉDITO",
                    set_as_default = true,
                    token = viewModel.CreditCard.Token
                }, viewModel.SubscriptionStoreId);

                return result;
            }

            return result;
        }
    }
}
