/*
 * One point of a customer-count series: a period label and its total, under lowercase JSON keys.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardEvolucaoDeClientesUltimos12MesesViewModel
    {
        [JsonProperty("periodo")]
        public string Periodo { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }
    }
}
