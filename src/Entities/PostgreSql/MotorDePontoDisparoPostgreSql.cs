/*
 * Maps a points notification for a store member to public.motordepontodisparo, with a flag
 * recording whether it was sent.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("motordepontodisparo", Schema = "public")]
    public class MotorDePontoDisparoPostgreSql
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Send")]
        public bool Enviado { get; set; }

        [JsonProperty("DateRegister")]
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// Offset and Limit are serialized with each row, alongside the entity's data.
        /// </summary>
        [JsonProperty("Offset")]
        public int Offset { get; set; }

        [JsonProperty("Limit")]
        public int Limit { get; set; }

        [JsonIgnore]
        public string ResponsavelCadastro { get; set; }
    }
}
