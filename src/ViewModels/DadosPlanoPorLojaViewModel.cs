/*
 * Reports per-store counts of clients, integrations and attendants as longs under lowercase JSON
 * keys.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DadosPlanoPorLojaViewModel
    {
        [JsonProperty("client")]
        public long Cliente { get; set; }

        [JsonProperty("integration")]
        public long Integracao { get; set; }

        [JsonProperty("attendant")]
        public long Atendente { get; set; }
    }
}
