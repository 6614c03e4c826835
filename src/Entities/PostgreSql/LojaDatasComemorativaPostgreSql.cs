/*
 * Maps the lojadatascomemorativa table for one store's commemorative date, with an email title and
 * message, points and an annual flag. PreencherChave derives the numeric Chave from that date,
 * encoding only its day and month.
 */
using System;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojadatascomemorativa", Schema = "public")]
    public class LojaDatasComemorativaPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("EmailMessage")]
        public string MensagemEmail { get; set; }

        [JsonProperty("AnnualEvent")]
        public bool EventoAnual { get; set; }

        [JsonProperty("EmailTitle")]
        public string TituloEmail { get; set; }

        [JsonProperty("Key")]
        public long Chave { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("CommemorativeDate")]
        public DateTime DataComemorativa { get; set; }

        /// <summary>
        /// Reads the date from the argument, which may be this same instance, and writes Chave on
        /// this instance. A date left at its default value throws.
        /// </summary>
        public void PreencherChave(LojaDatasComemorativaPostgreSql postgreSql)
        {
            if (postgreSql.DataComemorativa == default(DateTime))
                throw new Exception("Informe a data comemorativa.");

            var resultado = 0L;
            // Formats the date as day then month and parses the result as a number, dropping the
            // year. For example, 5 March gives "0503" and Chave 503, and 25 December gives 2512.
            long.TryParse(postgreSql.DataComemorativa.ToString("ddMM"), out resultado);
            Chave = resultado;
        }
    }
}
