/*
 * Nests a subscription's history: the subscription, its bills, and each bill's invoices.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class HistoricoAsssinaturaVindiViewModel
    {
        /// <summary>
        /// Bills starts as an empty list, so callers can Add at once; only a setter assigning null
        /// would undo that.
        /// </summary>
        public HistoricoAsssinaturaVindiViewModel() => Bills = new List<BillHistoricoAsssinaturaVindiViewModel>();

        public SubscriptionAssinaturaVindiModel Subscription { get; set; }
        public ICollection<BillHistoricoAsssinaturaVindiViewModel> Bills { get; set; }
    }

    public class BillHistoricoAsssinaturaVindiViewModel
    {
        /// <summary>
        /// Likewise Invoice starts empty, ready for a bill's invoices.
        /// </summary>
        public BillHistoricoAsssinaturaVindiViewModel() => Invoice = new List<InvoiceNotaFiscalVindiModel>();

        public BillResultadoFaturaVindiModel Bill { get; set; }
        public ICollection<InvoiceNotaFiscalVindiModel> Invoice { get; set; }
    }
}
