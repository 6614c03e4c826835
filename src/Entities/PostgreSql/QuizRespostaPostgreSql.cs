/*
 * Stores one quiz answer from a store's customer in quizresposta: the customer's document and
 * name, the free-text answer, a numeric note, the raw request, the store's reply, and the flags
 * GanharPontos and Pontuada. It has no methods besides the constructor.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("quizresposta", Schema = "public")]
    public class QuizRespostaPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// New answers start active with Tipo "nps-padrao". Newtonsoft.Json runs this constructor
        /// before setting properties, so a payload that sends Type overrides the default and one
        /// that omits Type keeps it.
        /// </summary>
        public QuizRespostaPostgreSql()
        {
            this.Ativo = true;
            this.Tipo = "nps-padrao";
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("ClientName")]
        public string NomeCliente { get; set; }
        [JsonProperty("Answer")]
        public string Resposta { get; set; }
        [JsonProperty("Note")]
        public int Nota { get; set; }
        [JsonProperty("Request")]
        public string Requisicao { get; set; }
        [JsonProperty("Type")]
        public string Tipo { get; set; }
        [JsonProperty("EarnPoints")]
        public bool GanharPontos { get; set; }
        [JsonProperty("Punctuated")]
        public bool Pontuada { get; set; }
        [JsonProperty("AnswerStore")]
        public string RespostaLoja { get; set; }
    }    
}
