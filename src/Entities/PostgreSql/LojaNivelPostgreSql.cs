/*
 * Maps the lojanivel table, where each row is a level a store defines with its number, points,
 * names and email and short messages, several with Usa variants.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojanivel", Schema = "public")]
    public class LojaNivelPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("EmailTitle")]
        public string TituloEmail { get; set; }

        [JsonProperty("EmailMessage")]
        public string MensagemEmail { get; set; }

        /// <summary>
        /// Nothing here keeps Nivel unique per store or checks it against Pontos.
        /// </summary>
        [JsonProperty("Level")]
        public int Nivel { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("NameUsa")]
        public string NomeUsa { get; set; }

        [JsonProperty("ShortMessage")]
        public string MensagemCurta { get; set; }

        [JsonProperty("ShortMessageUsa")]
        public string MensagemCurtaUsa { get; set; }
    }
}
