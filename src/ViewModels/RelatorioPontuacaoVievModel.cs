/*
 * Points report row built on the points-engine entity; its new Nome and Saldo hide the base
 * members and serialize as Name and Balance.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RelatorioPontuacaoVievModel : MotorDePontoPostgreSql
    {
        [JsonProperty("Name")]
        public new string Nome { get; set; }

        [JsonProperty("Balance")]
        public new decimal Saldo { get; set; }
    }
}
