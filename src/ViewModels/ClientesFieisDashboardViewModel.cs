/*
 * Holds dashboard figures as four doubles. Json.NET reads and writes each one under the English
 * name in its JsonProperty attribute, so the JSON never shows the Portuguese property names.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ClientesFieisDashboardViewModel 
    {
        [JsonProperty("ClientesFieis")]
        public double ClientesFieis { get; set; }

        [JsonProperty("CustomersWhoRedeem")]
        public double ClientesQueResgataram { get; set; }

        /// <summary>
        /// The JSON name is PercentageoyalCustomers exactly as written, and payloads must use that
        /// spelling for this value to bind.
        /// </summary>
        [JsonProperty("PercentageoyalCustomers")]
        public double PorcetagemDeClientesFieis { get; set; }

        [JsonProperty("PercentageOfCustomersRedeemed")]
        public double PorcetagemDeClientesQueResgataram { get; set; }
    }
}
