// Stand-in for the client of Vindi's API (no Vindi server here): the invoices (notas fiscais) issued for bills, as PartnerStore keeps them (kind "invoices").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    public class InvoiceNotaFiscalVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public decimal Amount { get; set; }
        public CustomerResumoVindiModel Customer { get; set; }
        public ReferenciaVindiModel Bill { get; set; }
    }

    public class NotaFiscalVindiModel
    {
        public List<InvoiceNotaFiscalVindiModel> Invoices { get; set; }
    }
}
