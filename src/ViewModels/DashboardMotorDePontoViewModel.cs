/*
 * Aggregates the points-engine dashboard figures under lowercase JSON keys. Counts of awards,
 * redemptions, purchases and each engagement kind are longs. Sums of points or money (redeemed,
 * credits, sales, reversals, accumulated, available) are decimals.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardMotorDePontoViewModel
    {
        [JsonProperty("premios")]
        public long Premios { get; set; }

        [JsonProperty("resgates")]
        public long Resgates { get; set; }

        [JsonProperty("compras")]
        public long Compras { get; set; }

        /// <summary>
        /// The total keys run their words together in lowercase rather than using camelCase.
        /// </summary>
        [JsonProperty("totalpesquisas")]
        public long TotalPesquisas { get; set; }

        [JsonProperty("totalindicacoes")]
        public long TotalIndicacoes { get; set; }

        [JsonProperty("totaldepoimentos")]
        public long TotalDepoimentos { get; set; }

        [JsonProperty("totalfotos")]
        public long TotalFotos { get; set; }

        [JsonProperty("totalcupons")]
        public long TotalCupons { get; set; }

        [JsonProperty("totalgamificacoes")]
        public long TotalGamificacoes { get; set; }
        
        /// <summary>
        /// From here on the values are decimal sums rather than counts, so fractional amounts are
        /// kept.
        /// </summary>
        [JsonProperty("resgatados")]
        public decimal Resgatados { get; set; }

        [JsonProperty("totalcredito")]
        public decimal TotalCreditos { get; set; }

        [JsonProperty("totalvendas")]
        public decimal TotalVendas { get; set; }

        [JsonProperty("estornos")]
        public decimal Estornos { get; set; }

        [JsonProperty("acumulados")]
        public decimal Acumulados { get; set; }

        [JsonProperty("disponiveis")]
        public decimal Disponiveis { get; set; }
    }
}
