/*
 * Plain subscription-history record extending BaseViewModel. The DateTime fields are non-nullable
 * and default to DateTime.MinValue when unset.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class HistoricoAssinaturaViewModel : BaseViewModel
    {
        public String Status { get; set; }
        public String Link { get; set; }
        public String Plan { get; set; }

        public decimal Total { get; set; }
        public bool Suspended { get; set; }

        public DateTime SignatureDate { get; set; }
        public DateTime InvoiceDate { get; set; }

        public DateTime RenewalDate { get; set; }
    }
}
