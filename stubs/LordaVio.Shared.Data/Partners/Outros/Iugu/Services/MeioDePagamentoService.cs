// Stand-in for the client of Iugu's API (no Iugu server here): adds a customer's card payment method to PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    public class MeioDePagamentoService
    {
        private readonly string _apiKey;

        public MeioDePagamentoService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>A card payment method of the customer (from the card token), made the customer's default if asked.</summary>
        public MeioDePagamentoModels Criar(MetodoMeioDePagamentoModels metodo, string customerId)
        {
            var cliente = IuguStore.Listar<ItemClienteModels>(_apiKey, "customers").First(x => x.Id == customerId);
            var meio = IuguStore.Adicionar(_apiKey, "payment-methods", new MeioDePagamentoModels
            {
                Id = IuguStore.NovoId(),
                CustomerId = customerId,
                Description = metodo.description,
                ItemType = "credit_card"
            });

            if (metodo.set_as_default)
            {
                cliente.DefaultPaymentMethodId = meio.Id;
            }
            return meio;
        }
    }
}
