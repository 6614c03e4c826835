/*
 * One row of an award ranking: the award name, its total and its share as a double.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardPremioTop5ViewModel
    {
        [JsonProperty("nome")]
        public string Nome { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }

        [JsonProperty("porcentagem")]
        public double Porcentagem { get; set; }
    }
}
