/*
 * Filter for querying quiz answers, built on BasePostgreSql for Limit, with English JSON names.
 * With no constructor, the flags start false, the dates start null and Pontuada starts null.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class QuizRespostaFiltro : BasePostgreSql
    {
        [JsonProperty("Document")] public string Documento { get; set; }
        [JsonProperty("StoreId")] public Guid MembroPaiId { get; set; }
        [JsonProperty("InitialDate")] public DateTime? DataInicial { get; set; }
        [JsonProperty("FinalDate")] public DateTime? DataFinal { get; set; }
        [JsonProperty("FilterByOrderDate")] public bool FiltrarPorDataPedido { get; set; }
        [JsonProperty("FilterByDay")] public bool FiltrarDia { get; set; }
        [JsonProperty("FilterByPeriod")] public bool FiltrarPeriodo { get; set; }
        /// <summary>
        /// Nullable, so a request can leave Pontuada unset, which stays distinct from false.
        /// </summary>
        [JsonProperty("Punctuate")] public bool? Pontuada { get; set; }
        [JsonProperty("FilterByRegistrationDate")] public bool FiltrarPorDataCadastro { get; set; }
        [JsonProperty("Score")] public int Nota { get; set; }

        /// <summary>
        /// Same cap as the other filters: 0 or over 100 gives 100, so 150 gives 100 and 20 stays
        /// 20.
        /// </summary>
        public void PreencherLimit(QuizRespostaFiltro obj)
        {
            Limit = obj.Limit == 0 || obj.Limit > 100 ? 100 : obj.Limit;
        }
    }
}
