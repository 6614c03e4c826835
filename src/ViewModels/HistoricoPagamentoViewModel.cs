/*
 * Records a store's subscription state: ids, plan code, a suspension flag and a signature string.
 * It also holds a non-nullable partner creation date and a nullable renewal date, on top of
 * BaseViewModel.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class HistoricoPagamentoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Key { get; set; }
        public DateTime PartnerCreationDate { get; set; }
        public DateTime? RenewalDate { get; set; }
        public string SignatureId { get; set; }
        public string CustomerId { get; set; }
        public string PlanCode { get; set; }
        public bool Suspended { get; set; }
        public string Signature { get; set; }
    }


}
