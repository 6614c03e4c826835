/*
 * Holds a store's switches for each kind of communication. They cover registration and birthday
 * messages, welcome, point balance, referral and WhatsApp, followed by a long run of seasonal
 * dates and campaigns. Each switch is a plain bool with no initializer, so a new instance has
 * every one off until set, while the inherited Active starts true.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ComunicacaoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public bool RegistrationBirthday { get; set; }
        public bool Welcome { get; set; }
        public bool HappyBirthday { get; set; }
        public bool PointBalance { get; set; }
        public bool ReferFriend { get; set; }
        public bool Whatsapp { get; set; }
        /// <summary>
        /// From here to the end, each flag names a calendar date or campaign rather than a
        /// lifecycle message.
        /// </summary>
        public bool ValentinesDay { get; set; }
        public bool Carnival { get; set; }
        public bool Consumer { get; set; }
        public bool NerdPride { get; set; }
        public bool Easter { get; set; }
        public bool FreeShipping { get; set; }
        public bool MothersDay { get; set; }
        public bool FathersDay { get; set; }
        public bool WomansDay { get; set; }
        public bool SoldiersDay { get; set; }
        public bool CustomersDay { get; set; }
        public bool YellowSeptember { get; set; }
        public bool ChildrensDay { get; set; }
        public bool SinglesDay { get; set; }
        public bool PinkOctober { get; set; }
        public bool BlueNovember { get; set; }
        public bool BlackConsciousness { get; set; }
        public bool BlackFriday { get; set; }
        public bool CyberMonday { get; set; }
        public bool MerryChristmas { get; set; }
        public bool HappyNewYear { get; set; }
    }
}
