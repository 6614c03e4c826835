/*
 * Holds a payment profile as returned for display, including card, customer and payment-method
 * details.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class PerfilDePagamentoVindiViewModel
    {
        /// <summary>
        /// JSON names mix camelCase and PascalCase; each must match its attribute exactly.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("CardName")]
        public string CardName { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("CustomerCode")]
        public string CustomerCode { get; set; }
        [JsonProperty("CardNumber")]
        public string CardNumber { get; set; }
        [JsonProperty("paymentCompanyName")]
        public string PaymentCompanyName { get; set; }
        /// <summary>
        /// A DateTime here, unlike the string input model; when absent it stays at DateTime's
        /// default value.
        /// </summary>
        [JsonProperty("cardExpiration")]
        public DateTime CardExpiration { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("PaymentMethodName")]
        public string PaymentMethodName { get; set; }
        [JsonProperty("PaymentMethodPublicName")]
        public string PaymentMethodPublicName { get; set; }
        /// <summary>
        /// Non-nullable like CardExpiration, so missing timestamps also read as the default
        /// DateTime.
        /// </summary>
        [JsonProperty("CreatedAt")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("UpdatedAt")]
        public DateTime UpdatedAt { get; set; }
    }
}
