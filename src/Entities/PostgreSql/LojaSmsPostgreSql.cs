/*
 * Maps the public.lojasms table: a Celular number, an Enviado flag, and the MembroPaiId and string
 * ParceiroId it belongs to, under English JSON names.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojasms", Schema = "public")]
    public class LojaSmsPostgreSql : BasePostgreSql
    {
        [JsonProperty("PartnerId")]
        public string ParceiroId { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Sent")]
        public bool Enviado { get; set; }

        [JsonProperty("Cellphone")]
        public string Celular { get; set; }
    }
}
