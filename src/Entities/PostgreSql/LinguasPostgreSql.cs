/*
 * Holds a store-specific text pair, a Portuguese and an English version, in public.linguas.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("linguas", Schema = "public")]
    public class LinguasPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// New entries start active.
        /// </summary>
        public LinguasPostgreSql()
        {
            Ativo = true;
        }

        [JsonProperty("Portugues")]
        public string Portugues { get; set; }

        [JsonProperty("Ingles")]
        public string Ingles { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
    }
}
