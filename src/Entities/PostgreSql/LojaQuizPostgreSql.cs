/*
 * Maps the public.lojaquiz table, whose rules are kept as a JSON string in Configuracao and
 * exposed as a typed list in Resultado. PreencherConfiguracao serializes a rule list into
 * Configuracao for storage. PreencherResultado takes a loaded instance and deserializes its
 * Configuracao into this object's Resultado, so the two methods form a write/read pair through
 * Newtonsoft.Json. ConfiguracaoLojaQuizPostgreSql is the element type of that list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojaquiz", Schema = "public")]
    public class LojaQuizPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// New quizzes start with the inherited Ativo flag set to true.
        /// </summary>
        public LojaQuizPostgreSql()
        {
            Ativo = true;
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Type")]
        public int Tipo { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so the raw string never appears in JSON;
        /// Resultado produces the "Settings" key instead.
        /// </summary>
        [JsonProperty("Settings")]
        [JsonIgnore]
        public string Configuracao { get; set; }

        [JsonProperty("EmailMessage")]
        public string MensagemEmail { get; set; }

        [JsonProperty("EmailMessageUsa")]
        public string MensagemEmailUsa { get; set; }

        [JsonProperty("Title")]
        public string Titulo { get; set; }

        [JsonProperty("TitleUsa")]
        public string TituloUsa { get; set; }

        [JsonProperty("EmailTitle")]
        public string TituloEmail { get; set; }

        [JsonProperty("EmailTitleUsa")]
        public string TituloEmailUsa { get; set; }

        [JsonProperty("Settings")]
        public IList<ConfiguracaoLojaQuizPostgreSql> Resultado { get; set; }

        /// <summary>
        /// A null list throws, while an empty list is stored as "[]".
        /// </summary>
        public void PreencherConfiguracao(IList<ConfiguracaoLojaQuizPostgreSql> obj)
        {
            if (obj == null)
            {
                throw new Exception("Informe as regras que deseja cadastrar.");
            }

            this.Configuracao = JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Reads obj.Configuracao, not this instance's own value. A null obj leaves Resultado
        /// unchanged. A blank string is first replaced on obj by an empty JSON array, so Resultado
        /// becomes an empty list rather than null.
        /// </summary>
        public void PreencherResultado(LojaQuizPostgreSql obj)
        {
            if (obj == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(obj.Configuracao))
            {
                obj.Configuracao = JsonConvert.SerializeObject(new List<ConfiguracaoLojaQuizPostgreSql>(0));
            }

            this.Resultado = JsonConvert.DeserializeObject<IList<ConfiguracaoLojaQuizPostgreSql>>(obj.Configuracao);
        }
    }

    public class ConfiguracaoLojaQuizPostgreSql
    {
        [JsonProperty("Order")]
        public int Ordem { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Question")]
        public string Questao { get; set; }

        [JsonProperty("QuestionUsa")]
        public string QuestaoUsa { get; set; }

        [JsonProperty("Period")]
        public int Periodo { get; set; }

        [JsonProperty("PeriodUsa")]
        public int PeriodoUsa { get; set; }

        [JsonProperty("SiteTitle")]
        public string TituloSite { get; set; }

        [JsonProperty("SiteTitleUsa")]
        public string TituloSiteUsa { get; set; }

        [JsonProperty("ShowOnSite")]
        public bool MostrarNoSite { get; set; }
    }
}
