/*
 * Describes an externally issued coupon for a document and store: code, value, type and an
 * optional award. Four flags mark it as redeemed, reserved, a registration prize or a birthday
 * gift.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomExternoViewModel : BaseViewModel
    {
        public string Code { get; set; }
        public string Document { get; set; }
        public Guid StoreId { get; set; }
        /// <summary>
        /// Nullable, so a coupon need not be tied to an award.
        /// </summary>
        public Guid? AwardId { get; set; }
        public decimal Value { get; set; }
        public string Type { get; set; }
        public bool Redeemed { get; set; }
        public bool Reserved { get; set; }
        public bool RegisteredWon { get; set; }
        public bool BirthdayGift { get; set; }
    }
}
