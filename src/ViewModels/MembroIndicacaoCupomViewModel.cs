/*
 * Links a coupon string to a store, a partner and a document, on top of BaseViewModel.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MembroIndicacaoCupomViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Document { get; set; }
        public string Coupon { get; set; }
        public Guid PartnerId { get; set; }
    }
}
