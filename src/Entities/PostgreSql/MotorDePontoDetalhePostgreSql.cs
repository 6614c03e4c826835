/*
 * Maps the sale detail text for a points-engine entry to public.motordepontodetalhe, identified by
 * Chave within a store.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("motordepontodetalhe", Schema = "public")]
    public class MotorDePontoDetalhePostgreSql : BasePostgreSql
    {
        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("DetailSale")]
        public string DetalheVenda { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
    }
}
