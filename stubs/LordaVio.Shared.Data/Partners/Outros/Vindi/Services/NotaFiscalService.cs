// Stand-in for the client of Vindi's API (no Vindi server here): lists the invoices (notas fiscais) kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class NotaFiscalService
    {
        private readonly string _apiKey;

        public NotaFiscalService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>Invoices of the customer and of the bill asked for (any when not asked).</summary>
        public NotaFiscalVindiModel Listar(FiltroNotaFiscalVindiModel filtro)
        {
            var notas = VindiStore.Listar<InvoiceNotaFiscalVindiModel>(_apiKey, "invoices")
                .Where(x => (filtro.CustomerId == null || x.Customer.Id == filtro.CustomerId)
                    && (filtro.BillId == null || x.Bill.Id == filtro.BillId));

            return new NotaFiscalVindiModel { Invoices = VindiStore.Filtrar(notas, filtro, x => x.Id, null) };
        }
    }
}
