/*
 * Holds one member referral: store and document, contact channels, a message, type and key
 * strings, a coupon, an optional PartnerId, and flags for scoring and for communication sent.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MembroIndicacaoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Document { get; set; }
        public string Email { get; set; }
        public string Cellphone { get; set; }
        public string Facebook { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public string Key { get; set; }
        public string KeyScore { get; set; }
        public string Coupon { get; set; }
        public bool Punctuated { get; set; }
        public Guid? PartnerId { get; set; }
        public bool CommunicationSent { get; set; }

        /// <summary>
        /// Json.NET skips it in both directions, so OrderId can only be set and read in code.
        /// </summary>
        [JsonIgnore]
        public string OrderId { get; set; }
    }
}
