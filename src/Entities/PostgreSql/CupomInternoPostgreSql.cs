/*
 * Holds an internal coupon definition on top of BasePostgreSql. Each property serializes through
 * Newtonsoft.Json under the English name in its JsonProperty attribute, so JSON payloads carry
 * Code, Value, ExpirationDate and so on rather than the Portuguese property names.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class CupomInternoPostgreSql : BasePostgreSql
    {
        [JsonProperty("Percentage")]
        public bool Porcentagem { get; set; }

        [JsonProperty("Code")]
        public string Codigo { get; set; }

        [JsonProperty("Value")]
        public decimal Valor { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("ExpirationDate")]
        public System.DateTime DataValidade { get; set; }

        [JsonProperty("Recurrence")]
        public bool Recorrente { get; set; }

        [JsonProperty("TotalRecurrence")]
        public int TotalRecorrencia { get; set; }
    }
}
