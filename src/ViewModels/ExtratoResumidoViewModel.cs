/*
 * Summarizes one points-statement entry. English JSON keys map onto Portuguese-named properties,
 * and the record total is kept out of JSON.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ExtratoResumidoViewModel
    {
        /// <summary>
        /// Has no JsonProperty, so its JSON key is the property name itself.
        /// </summary>
        public decimal Pontos { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("StatusDescription")]
        public string DescricaoStatus { get; set; }

        [JsonProperty("Status")]
        public SettingsEnum.StatusPontuacao Status { get; set; }

        [JsonProperty("DateRegister")]
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of Newtonsoft serialization and deserialization, so it is only
        /// set in code.
        /// </summary>
        [JsonProperty("totalRecords")]
        [JsonIgnore]
        public long TotalRegistros { get; set; }
    }
}
