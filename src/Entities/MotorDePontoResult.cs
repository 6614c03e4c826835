using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities
{
    /// <summary>
    /// Defaults make a result built in code read as success. A JSON reply overwrites them only when
    /// it carries Success or Message.
    /// </summary>
    public class MotorDePontoResult
    {
        /// <summary>
        /// (boolean) - Define se a operação foi bem sucedida.
        /// </summary>
        [JsonProperty("Success")]
        public bool Sucesso { get; set; } = true;
        /// <summary>
        /// (string) - Mensagem vinda do server, em caso de erro, startus code != 200.
        /// </summary>
        [JsonProperty("Message")]
        public string Mensagem { get; set; } = "Sucesso.";
        /// <summary>
        /// (decimal) - Pontos que o cliente ganhou ao realizar a transação.
        /// </summary>
        [JsonProperty("PointsEarned")]
        public decimal PontosGanhos { get; set; }
        /// <summary>
        /// (decimal) - Pontos que o cliente ganhou ao realizar a transação, desconsiderando casas decimais.
        /// </summary>
        [JsonProperty("PointsWithoutDecimalPlaces")]
        public decimal PontosSemCasaDecimal { get; set; }
        /// <summary>
        /// (decimal) - Pontos que o cliente tem na sua conta após realizar a transação.
        /// </summary>
        [JsonProperty("CurrentPointBalance")]
        public decimal SaldoDePontoAtual { get; set; }
        /// <summary>
        /// (decimal) - Pontos que o cliente tem na sua conta após realizar a transação, desconsiderando casas decimais.
        /// </summary>
        [JsonProperty("CurrentPointBalanceWithoutDecimals")]
        public decimal SaldoDePontoAtualSemCasasDecimais { get; set; }
        /// <summary>
        /// (decimal) - Saldo em Dinheiro que o cliente tem disponível, fica null quando não for feita uma consulta.
        /// </summary>
        [JsonProperty("CashBalanceAvailable")]
        public dynamic SaldoEmDinheiroDisponivel { get; set; }
        /// <summary>
        /// Declared dynamic, so this holds whatever JSON value arrives, or null when absent.
        /// Callers must convert it before doing arithmetic.
        /// </summary>
        [JsonProperty("PointsNeeded")]
        public dynamic PontosNecessarios { get; set; }
        /// <summary>
        /// (string) - Cupom gerado após o cliente realizar o resgate, é obrigatório ser apresentado sempre para compensar o cliente.
        /// </summary>
        [JsonProperty("CouponCode")]
        public dynamic CodigoCupom { get; set; }
        /// <summary>
        /// Also dynamic, and left null when the reply omits AwardId, so check for null before use.
        /// </summary>
        [JsonProperty("AwardId")]
        public dynamic PremioId { get; set; }
    }
}
