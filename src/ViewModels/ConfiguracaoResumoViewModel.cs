/*
 * Summarizes a store's program configuration for JSON with camelCase keys. It holds a percentage
 * and a rule, several feature toggles, a text list of active gamifications, and register and
 * update dates kept as strings rather than DateTime.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ConfiguracaoResumoViewModel
    {
        [JsonProperty("percentage")]
        public decimal Percentage { get; set; }

        [JsonProperty("rule")]
        public string Rule { get; set; }

        /// <summary>
        /// The toggles are nullable bools, so an absent JSON key leaves null, which stays distinct
        /// from an explicit false.
        /// </summary>
        [JsonProperty("useDoublePoints")]
        public bool? UseDoublePoints { get; set; }

        [JsonProperty("dateRegister")]
        public string DateRegister { get; set; }

        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

        [JsonProperty("usesGamification")]
        public bool? UsesGamification { get; set; }

        [JsonProperty("useProduct")]
        public bool? UseProduct { get; set; }

        [JsonProperty("useCoupon")]
        public bool? UseCoupon { get; set; }

        /// <summary>
        /// Kept as a single string rather than a list, so its format is up to whoever fills it.
        /// </summary>
        [JsonProperty("activeGamifications")]
        public string ActiveGamifications { get; set; }

        [JsonProperty("cashback")]
        public bool? Cashback { get; set; }

        [JsonProperty("pointsCatalog")]
        public bool? PointsCatalog { get; set; }

        [JsonProperty("nps")]
        public bool? Nps { get; set; }
    }
}
