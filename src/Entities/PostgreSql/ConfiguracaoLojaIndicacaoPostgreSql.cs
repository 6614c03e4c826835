/*
 * Describes a store's referral settings: coupon generation, message texts for SMS, WhatsApp, email
 * and Facebook (each with a separate Usa variant), per-channel send flags and a list of ranges. It
 * has no table attribute. LojaIndicacaoPostgreSql serializes it into Configuracao and deserializes
 * it into Resultado, so the JsonProperty names here are the keys of the stored JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class ConfiguracaoLojaIndicacaoPostgreSql
    {
        public ConfiguracaoLojaIndicacaoPostgreSql()
        {
            // Range starts as an empty list, so a default instance serializes to an empty array
            // instead of null. LojaIndicacaoPostgreSql serializes such a default when no
            // configuration is stored. JSON that holds an explicit null for Range can still set it
            // to null.
            Range = new List<RangeLojaIndicacaoPostgreSql>(0);
        }

        [JsonProperty("CouponValue")]
        public decimal ValorCupom { get; set; }

        [JsonProperty("GenerateCoupon")]
        public bool GerarCupom { get; set; }

        [JsonProperty("CouponType")]
        public int TipoCupom { get; set; }

        [JsonProperty("SmsMessage")]
        public string MensagemSms { get; set; }

        [JsonProperty("SmsMessageUsa")]
        public string MensagemSmsUsa { get; set; }

        [JsonProperty("SendSms")]
        public bool EnviarSms { get; set; }

        [JsonProperty("WhatsAppMessage")]
        public string MensagemWhatsApp { get; set; }

        [JsonProperty("WhatsAppMessageUsa")]
        public string MensagemWhatsAppUsa { get; set; }

        [JsonProperty("SendWhatsApp")]
        public bool EnviarWhatsApp { get; set; }

        [JsonProperty("EmailTitle")]
        public string TituloEmail { get; set; }

        [JsonProperty("EmailTitleUsa")]
        public string TituloEmailUsa { get; set; }

        [JsonProperty("SendEmail")]
        public bool EnviarEmail { get; set; }

        [JsonProperty("FacebookLink")]
        public string LinkFacebook { get; set; }

        [JsonProperty("FacebookMessage")]
        public string MensagemFacebook { get; set; }

        [JsonProperty("FacebookMessageUsa")]
        public string MensagemFacebookUsa { get; set; }

        [JsonProperty("SendFacebook")]
        public bool EnviarFacebook { get; set; }

        [JsonProperty("Range")]
        public IList<RangeLojaIndicacaoPostgreSql> Range { get; set; }
    }

    /// <summary>
    /// One entry of the Range list, serialized together with the parent settings. No code here
    /// sorts the entries by Ordem or checks Total or Pontos.
    /// </summary>
    public class RangeLojaIndicacaoPostgreSql
    {
        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("Order")]
        public int Ordem { get; set; }

        [JsonProperty("Total")]
        public int Total { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("DescriptionUsa")]
        public string DescricaoUsa { get; set; }
    }
}
