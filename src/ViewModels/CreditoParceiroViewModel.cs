/*
 * Asks to credit points to a document in a store, with a key, a conversion percent, the account
 * manager and a scoring type from SettingsEnum. It does not inherit BaseViewModel, so it gets no
 * Id, Active or paging defaults.
 */
using System;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CreditoParceiroViewModel
    {
        public Guid StoreId { get; set; }
        public decimal Points { get; set; }
        public string Key { get; set; }
        public string Document { get; set; }
        public decimal ConversionPercent { get; set; }
        public string AccountManager { get; set; }
        public SettingsEnum.TipoPontucacao Type { get; set; }
    }
}
