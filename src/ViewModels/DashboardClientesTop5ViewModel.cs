/*
 * One row of a top-customers ranking: a customer document and its count.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardClientesTop5ViewModel
    {
        [JsonProperty("documento")]
        public string Documento { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }
    }
}
