// Stand-in for the client of Vindi's API (no Vindi server here): lists the transactions kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class TransacaoVindiService
    {
        private readonly string _apiKey;

        public TransacaoVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>Transactions of the customer and with the gateway authorization asked for (any when not asked).</summary>
        public TransacaoVindiModel Listar(FiltroTransacaoVindiModel filtro)
        {
            var transacoes = VindiStore.Listar<TransactionTransacaoVindiModel>(_apiKey, "transactions")
                .Where(x => (filtro.CustomerId == null || x.Customer.Id == filtro.CustomerId)
                    && (filtro.AuthorizationId == null || x.GatewayAuthorization == filtro.AuthorizationId.ToString()));

            return new TransacaoVindiModel { Transactions = VindiStore.Filtrar(transacoes, filtro, x => x.Id, null) };
        }
    }
}
