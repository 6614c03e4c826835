/*
 * Takes card payment-profile input and, through Preencher, builds the Vindi payment-profile model
 * from it.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class PerfilDePagamentoAddVindiViewModel
    {
        [JsonProperty("holderName")]
        public string HolderName { get; set; }
        /// <summary>
        /// Kept as a string exactly as received; no date parsing or format check happens here.
        /// </summary>
        [JsonProperty("cardExpiration")]
        public string CardExpiration { get; set; }
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }
        [JsonProperty("cardCvv")]
        public string CardCvv { get; set; }
        [JsonProperty("paymentMethodCode")]
        public string PaymentMethodCode { get; set; }
        [JsonProperty("paymentCompanyCode")]
        public string PaymentCompanyCode { get; set; }
        [JsonProperty("customerId")]
        public long CustomerId { get; set; }
        /// <summary>
        /// AppId and StoreId are held but never copied into PerfilDePagamentoAdd.
        /// </summary>
        [JsonProperty("appId")]
        public int AppId { get; set; }
        [JsonProperty("storeId")]
        public Guid StoreId { get; set; }

        /// <summary>
        /// Excluded from JSON; set only by Preencher.
        /// </summary>
        [JsonIgnore]
        public PerfilDePagamentoAddVindiModel PerfilDePagamentoAdd { get; set; }

        /// <summary>
        /// The string fields tolerate a null model, but model.CustomerId does not, so a null
        /// argument throws. Values are copied without trimming or case changes, unlike client data.
        /// </summary>
        public void Preencher(PerfilDePagamentoAddVindiViewModel model)
        {
            HolderName = model?.HolderName;
            CardExpiration = model?.CardExpiration;
            CardNumber = model?.CardNumber;
            CardCvv = model?.CardCvv;
            PaymentMethodCode = model?.PaymentMethodCode;
            PaymentCompanyCode = model?.PaymentCompanyCode;
            CustomerId = model.CustomerId;
            // Takes the values just copied into this instance, covering the seven card and
            // customer fields only.
            PerfilDePagamentoAdd = new PerfilDePagamentoAddVindiModel
            {
                CardCvv = CardCvv,
                CardExpiration = CardExpiration,
                CardNumber = CardNumber,
                CustomerId = CustomerId,
                HolderName = HolderName,
                PaymentCompanyCode = PaymentCompanyCode,
                PaymentMethodCode = PaymentMethodCode
            };
        }
    }
}
