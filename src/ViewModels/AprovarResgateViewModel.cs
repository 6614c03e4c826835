/*
 * Describes one award redemption for a document: the award id and name, the points, a total and an
 * image. The Portuguese properties are serialized under English JSON keys, and the BaseViewModel
 * defaults come with it.
 */
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AprovarResgateViewModel : BaseViewModel
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Total")]
        public int Total { get; set; }

        [JsonProperty("AwardId")]
        public Guid PremioId { get; set; }

        [JsonProperty("NameAward")]
        public string PremioNome { get; set; }

        /// <summary>
        /// Points are decimal, so fractional point values are kept exactly.
        /// </summary>
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Image")]
        public string Imagem { get; set; }
    }
}
