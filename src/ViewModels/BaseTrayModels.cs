/*
 * Exposes a record total, named TotalRegistros in code and TotalRecords in JSON.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class BaseTrayModels
    {
        [JsonProperty("TotalRecords")]
        public long TotalRegistros { get; set; }
    }
}
