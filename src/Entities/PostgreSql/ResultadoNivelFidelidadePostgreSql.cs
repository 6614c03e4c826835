/*
 * Result shape for one loyalty level: its order, descriptions in two languages, a points value, an
 * active flag, and display settings (stars, background, color, card icon). Each property is
 * serialized under a JSON name equal to its own name.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class ResultadoNivelFidelidadePostgreSql
    {
        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("DescriptionUsa")]
        public string DescriptionUsa { get; set; }

        [JsonProperty("Points")]
        public decimal Points { get; set; }

        [JsonProperty("Active")]
        public bool Active { get; set; }

        [JsonProperty("WithStars")]
        public bool WithStars { get; set; }

        [JsonProperty("Background")]
        public string Background { get; set; }

        [JsonProperty("Color")]
        public string Color { get; set; }

        [JsonProperty("CardIcon")]
        public string CardIcon { get; set; }
    }
}
