/*
 * One raw scoring row: a date, a period label, a numeric type code and a total, under lowercase
 * JSON keys. Here the type is a number, while the result model carries a text description instead.
 */
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardTipoPontuacoesViewModel
    {
        [JsonProperty("date")]
        public DateTime Data { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }

        [JsonProperty("tipo")]
        public long Tipo { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }
    }
}
