/*
 * Shapes the points engine's JSON response: how many points were earned, balances with and without
 * decimals, loosely typed cash, coupon and award fields, the member with level data, and a success
 * flag with a message. MembroMotorDePontoPostgreSql nests under Member, and neither class has
 * behavior.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class MotorDePontoResultPostgreSql
    {
        [JsonProperty("PointsName")]
        public string NomePontos { get; set; }
        [JsonProperty("PointsEarned")]
        public decimal PontosGanhos { get; set; }
        [JsonProperty("PointsWithoutDecimalPlaces")]
        public decimal PontosSemCasaDecimal { get; set; }
        [JsonProperty("CurrentPointBalance")]
        public decimal SaldoDePontoAtual { get; set; }
        /// <summary>
        /// In Newtonsoft.Json, JsonIgnore takes precedence over the JsonProperty name, so
        /// SaldoADebitar is never written to or read from JSON and only carries a value in code.
        /// </summary>
        [JsonProperty("BalanceToBeDebited")]
        [JsonIgnore]
        public decimal SaldoADebitar { get; set; }
        [JsonProperty("ApprovedBalance")]
        public decimal SaldoAprovado { get; set; }
        [JsonProperty("PreApprovedBalance")]
        public decimal SaldoPreAprovado { get; set; }
        [JsonProperty("CurrentPointBalanceWithoutDecimals")]
        public decimal SaldoDePontoAtualSemCasasDecimais { get; set; }
        /// <summary>
        /// These dynamic members keep whatever token deserialization produced (number, string or
        /// object), so consumers must check the runtime type before using them.
        /// </summary>
        [JsonProperty("CashBalanceAvailable")]
        public dynamic SaldoEmDinheiroDisponivel { get; set; }
        [JsonProperty("TotalCashBalanceAvailable")]
        public dynamic TotalSaldoEmDinheiroDisponivel { get; set; }
        [JsonProperty("PointsNeeded")]
        public dynamic PontosNecessarios { get; set; }
        [JsonProperty("CouponCode")]
        public dynamic CodigoCupom { get; set; }
        [JsonProperty("AwardId")]
        public dynamic PremioId { get; set; }
        [JsonProperty("Member")]
        public MembroMotorDePontoPostgreSql Membro { get; set; }
        /// <summary>
        /// Because of these defaults, a response built without touching them reports success with
        /// "Sucesso."; failure paths must set both fields explicitly.
        /// </summary>
        [JsonProperty("Success")]
        public bool Sucesso { get; set; } = true;
        [JsonProperty("Message")]
        public string Mensagem { get; set; } = "Sucesso.";
    }

    public class MembroMotorDePontoPostgreSql
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("Level")]
        public string Nivel { get; set; }
        [JsonProperty("LevelOrder")]
        public int OrdemNivel { get; set; }
        [JsonProperty("LevelPoints")]
        public decimal PontosNivel { get; set; }
    }
}
