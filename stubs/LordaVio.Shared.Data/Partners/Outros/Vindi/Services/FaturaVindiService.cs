// Stand-in for the client of Vindi's API (no Vindi server here): bills kept in PartnerStore; they stay unpaid until a test marks them paid.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class FaturaVindiService
    {
        private readonly string _apiKey;

        public FaturaVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>A pending bill of the products, each for its amount, outside the subscription's periods.</summary>
        public void FaturaAvulca(FaturaAvulsaFaturaVindiModel model)
        {
            var itens = model.BillItems.Select(x => VindiStore.ItemDeFatura(VindiStore.Produto(_apiKey, x.ProductId), 1, x.Amount)).ToList();
            VindiStore.NovaFatura(_apiKey, model.CustomerId, null, model.PaymentMethodCode, itens);
        }

        /// <summary>Bills of the customer and of the subscription asked for (any when 0).</summary>
        public FaturaVindiModel Listar(FiltroFaturaVindiModel filtro)
        {
            var faturas = VindiStore.Listar<BillResultadoFaturaVindiModel>(_apiKey, "bills")
                .Where(x => (filtro.CustomerId == 0 || x.Customer.Id == filtro.CustomerId)
                    && (filtro.SubscriptionId == 0 || (x.Subscription != null && x.Subscription.Id == filtro.SubscriptionId)));

            return new FaturaVindiModel { Bills = VindiStore.Filtrar(faturas, filtro, x => x.Id, null) };
        }

        public void Cancelar(long id)
        {
            VindiStore.CancelarFatura(VindiStore.Listar<BillResultadoFaturaVindiModel>(_apiKey, "bills").First(x => x.Id == id));
        }

        /// <summary>
        /// For tests only (no domain code calls it): the customer paid the pending bill. The bill and its charge become
        /// "paid" and the charge's transaction "success", with a new gateway authorization; returns that transaction.
        /// </summary>
        public static TransactionTransacaoVindiModel MarcarComoPago(string apiKey, long billId)
        {
            var fatura = VindiStore.Listar<BillResultadoFaturaVindiModel>(apiKey, "bills").First(x => x.Id == billId);
            if (fatura.Status != "pending")
            {
                throw new InvalidOperationException($"Vindi: the bill {billId} is {fatura.Status}, not pending.");
            }

            var cobranca = fatura.Charges.Last();
            var autorizacao = PartnerStore.NextId();
            fatura.Status = "paid";
            cobranca.Status = "paid";
            cobranca.PaidAt = DateTime.Now;
            cobranca.LastTransaction.Status = "success";
            cobranca.LastTransaction.GatewayAuthorization = autorizacao.ToString();
            cobranca.LastTransaction.GatewayResponseFields = new GatewayResponseFieldsVindiModel { TransactionId = autorizacao };
            return cobranca.LastTransaction;
        }
    }
}
