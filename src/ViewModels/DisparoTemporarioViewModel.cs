/*
 * Wraps one count, which Json.NET serializes as TotalSent instead of TotalEnviados.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DisparoTemporarioViewModel 
    {
        [JsonProperty("TotalSent")]
        public long TotalEnviados { get; set; }
    }
}
