// Stand-in for the client of Iugu's API (no Iugu server here): invoices kept in PartnerStore; they stay unpaid until a test marks them paid.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    public class FaturaService
    {
        /// <summary>Invoice lists come 49 records from a start: the caller moves its start by 49.</summary>
        private const int Limite = 49;

        private readonly string _apiKey;

        public FaturaService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>The invoice with the id; null when there is none.</summary>
        public FaturaDetalheModels Obter(string id)
        {
            return IuguStore.Listar<FaturaDetalheModels>(_apiKey, "invoices").FirstOrDefault(x => x.Id == id);
        }

        /// <summary>Invoices changed (made, paid) from the date on, 49 from the start.</summary>
        public ListaFaturaModels Listar(DateTime desde, int start)
        {
            return new ListaFaturaModels
            {
                Items = IuguStore.Listar<ItemDetailFaturaModels>(_apiKey, "invoices").Where(x => x.UpdatedAt >= desde).Skip(start).Take(Limite).ToList()
            };
        }

        /// <summary>
        /// For tests only (no domain code calls it): the customer paid the pending invoice, the whole total, by the
        /// customer's default card if there is one, else by bank slip; Iugu kept the fee (in reais).
        /// </summary>
        public static void MarcarComoPago(string apiKey, string faturaId, decimal taxa = 0)
        {
            var fatura = IuguStore.Listar<FaturaDetalheModels>(apiKey, "invoices").First(x => x.Id == faturaId);
            if (fatura.Status != "pending")
            {
                throw new InvalidOperationException($"Iugu: the invoice {faturaId} is {fatura.Status}, not pending.");
            }

            var cliente = IuguStore.Listar<ItemClienteModels>(apiKey, "customers").FirstOrDefault(x => x.Id == fatura.CustomerId);
            var agora = DateTime.Now;
            fatura.Status = "paid";
            fatura.Paid = fatura.Total;
            fatura.TaxesPaid = IuguStore.Valor(taxa);
            fatura.PaymentMethod = cliente != null && cliente.DefaultPaymentMethodId != null ? "iugu_credit_card" : "iugu_bank_slip";
            fatura.PaidAt = agora;
            fatura.UpdatedAt = agora;
        }
    }
}
