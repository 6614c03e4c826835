/*
 * Describes a store's commemorative date with email title and message, decimal points and a long
 * Key. CommemorativeDate is non-nullable and reads as DateTime.MinValue when unset.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaDatasComemorativaViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Name { get; set; }
        public bool AnnualEvent { get; set; }
        public string EmailTitle { get; set; }
        public string EmailMessage { get; set; }
        public long Key { get; set; }
        public decimal Points { get; set; }
        public DateTime CommemorativeDate { get; set; }
    }
}
