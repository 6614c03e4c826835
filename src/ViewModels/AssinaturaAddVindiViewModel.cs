/*
 * Carries the data for adding a Vindi subscription for one store and app: one or several plan ids,
 * payment method, account manager, and a Code derived from app and store.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AssinaturaAddVindiViewModel
    {
        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }
        [JsonProperty("PlanId")]
        public string PlanId { get; set; }
        [JsonProperty("PlanIds")]
        public IList<string> PlanIds { get; set; }
        [JsonProperty("PaymentMethodCode")]
        public string PaymentMethodCode { get; set; }
        [JsonProperty("AccountManager")]
        public string AccountManager { get; set; }
        [JsonProperty("AppId")]
        public SettingsEnum.App AppId { get; set; }
        [JsonProperty("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Code becomes the app's integer value, a colon, then StoreId in Guid's default hyphenated
        /// form; for example, an AppId with value 2 gives "2:" plus the Guid. Set AppId and StoreId
        /// before calling.
        /// </summary>
        public void PreencherCodigo() => Code = $"{(int)AppId}:{StoreId}";
    }
}
