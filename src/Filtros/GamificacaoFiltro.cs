/*
 * Carries the criteria for querying gamification entries, bound from a JSON request whose English
 * property names are mapped onto the Portuguese properties by the JsonProperty attributes.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class GamificacaoFiltro : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

        [JsonProperty("Testimonial")]
        public string Depoimento { get; set; }

        [JsonProperty("Image")]
        public string Imagem { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoGamificacao Tipo { get; set; }

        /// <summary>
        /// Nullable, so a request can omit it and leave it null, whereas Approved, FilterByPeriod
        /// and FilterByDay fall back to false when missing from the JSON.
        /// </summary>
        [JsonProperty("Punctuated")]
        public bool? Pontuado { get; set; }

        [JsonProperty("Approved")]
        public bool Aprovado { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("FilterByPeriod")]
        public bool FiltrarPeriodo { get; set; }

        [JsonProperty("FilterByDay")]
        public bool FiltrarDia { get; set; }

        /// <summary>
        /// Both period dates are nullable, so a request without a period deserializes them as null.
        /// </summary>
        [JsonProperty("InitialDate")]
        public DateTime? DataInicial { get; set; }

        [JsonProperty("FinalDate")]
        public DateTime? DataFinal { get; set; }
    }
}
