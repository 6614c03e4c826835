/*
 * Carries criteria for querying member referral entries, with JsonProperty mapping the English
 * JSON names onto the Portuguese properties.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Filtros
{
	public class MembroIndicacaoFiltro : BasePostgreSql
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("InitialDate")]
        public DateTime? DataInicial { get; set; }

        [JsonProperty("FinalDate")]
        public DateTime? DataFinal { get; set; }

        /// <summary>
        /// The JSON name FilterByOrderDate binds to FiltrarDia, so a request must send that name
        /// rather than FilterByDay to set it.
        /// </summary>
        [JsonProperty("FilterByOrderDate")]
        public bool FiltrarDia { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("FilterByPeriod")]
        public bool FiltrarPeriodo { get; set; }
    }
}
