/*
 * Maps the public.logclickemailtotal table; JSON uses the English names StoreId, Type and Total,
 * while the C# properties keep their own names.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logclickemailtotal", Schema = "public")]
    public class LogClickEmailTotalPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }
    }
}
