/*
 * One row of e-mail click totals, a type and its count, serialized as Type and Total.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogClickEmailTotalViewModel
    {
        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }
    }
}
