/*
 * Total sent count, serialized to JSON as TotalSent.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DisparoTemporarioTotalViewModel
    {
        [JsonProperty("TotalSent")]
        public long TotalEnviados { get; set; }
    }
}
