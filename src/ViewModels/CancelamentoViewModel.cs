/*
 * Records a store's cancellation as separate reason flags, any number of which may be true at
 * once, plus a free-text note and the name of a new platform.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CancelamentoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public Boolean VeryExpensive { get; set; }
        public Boolean HaveAnotherSupplier { get; set; }
        public Boolean ShopBankrupt { get; set; }
        public Boolean ChangePlataform { get; set; }
        public Boolean NotInterestedAnymore { get; set; }
        public Boolean LimitationsOnServices { get; set; }
        public string Note { get; set; }
        public string NewPlatform { get; set; }
    }
}
