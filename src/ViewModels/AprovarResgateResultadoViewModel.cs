/*
 * Summarizes one document's redemptions: a total, lists of redemption and redeemed-award strings,
 * the last redemption time and an image. Newtonsoft attributes write the Portuguese properties
 * under English JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AprovarResgateResultadoViewModel
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Total")]
        public int Total { get; set; }

        /// <summary>
        /// Neither list has an initializer, so both stay null unless assigned or filled by
        /// deserialization.
        /// </summary>
        [JsonProperty("Redemptions")]
        public List<string> Resgates { get; set; }

        [JsonProperty("RedeemedAwards")]
        public List<string> PremiosResgatados { get; set; }

        [JsonProperty("LastRedemption")]
        public DateTime UltimoResgate { get; set; }

        [JsonProperty("Image")]
        public string Imagem { get; set; }
    }
}
