/*
 * Carries a partner coupon check: the coupon code, order, store, partner (as both a Guid and a
 * SettingsEnum value), key, email and a Validated result, plus the BaseViewModel defaults. Each
 * JsonProperty repeats its property name, which fixes the serialized keys explicitly.
 */
using System;
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomExternoParceiroViewModel : BaseViewModel
    {
        [JsonProperty("Object")]
        public string Object { get; set; }

        [JsonProperty("Coupon")]
        public string Coupon { get; set; }

        [JsonProperty("OrderId")]
        public string OrderId { get; set; }

        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }

        [JsonProperty("PartnerId")]
        public Guid PartnerId { get; set; }

        /// <summary>
        /// Set apart from PartnerId; nothing in this class keeps the Guid and the enum in step.
        /// </summary>
        [JsonProperty("PartnerIdEnum")]
        public SettingsEnum.Parceiros PartnerIdEnum { get; set; }

        [JsonProperty("Key")]
        public string Key { get; set; }

        [JsonProperty("Validated")]
        public bool Validated { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }
    }
}
