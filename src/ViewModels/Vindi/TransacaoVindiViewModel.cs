/*
 * Flattens one Vindi transaction into camelCase JSON with amount, customer, payment method names,
 * gateway message, status, print URL and typeable barcode. Only TransactionId is nullable, so when
 * values are not set, Amount and CustomerId serialize as 0 and CreatedAt as DateTime.MinValue.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class TransacaoVindiViewModel
    {
        [JsonProperty(PropertyName = "amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "customerId")]
        public long CustomerId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "printUrl")]
        public string PrintUrl { get; set; }

        [JsonProperty(PropertyName = "tokenTransaction")]
        public string TokenTransaction { get; set; }

        [JsonProperty(PropertyName = "typeableBarcode")]
        public string TypeableBarcode { get; set; }

        [JsonProperty(PropertyName = "gatewayMessage")]
        public string GatewayMessage { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// The JSON keys are spelled paymentNethodPublicName and paymentNethodName, and clients
        /// must use that exact spelling.
        /// </summary>
        [JsonProperty(PropertyName = "paymentNethodPublicName")]
        public string PaymentNethodPublicName { get; set; }

        [JsonProperty(PropertyName = "paymentNethodName")]
        public string PaymentNethodName { get; set; }

        [JsonProperty(PropertyName = "transactionId")]
        public long? TransactionId { get; set; }
    }
}
