/*
 * Records an update run for a store: its type, the application, an observation, and two long
 * counters exposed as Total and TotalRecords.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class LogAtualizacoesPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }

        [JsonProperty("Observation")]
        public string Observacao { get; set; }

        [JsonProperty("Application")]
        public string Aplicativo { get; set; }

        [JsonProperty("TotalRecords")]
        public long TotalRegistros { get; set; }
    }
}
