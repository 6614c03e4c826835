/*
 * Links a report export of a given type to a store, exposed in JSON as StoreId and Type.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class ExportarRelatorioPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }
    }
}
