/*
 * Maps the lojaindicacao table for a store's referral program: email message texts plus settings
 * kept as JSON text. PreencherConfiguracao serializes a ConfiguracaoLojaIndicacaoPostgreSql into
 * Configuracao. PreencherResultado parses stored text from another instance into Resultado.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojaindicacao", Schema = "public")]
    public class LojaIndicacaoPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        /// <summary>
        /// Configuracao and Resultado both carry the key Settings. JsonIgnore keeps the raw text
        /// out of JSON, so only the parsed Resultado appears under that name.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("Settings")]
        public string Configuracao { get; set; }

        [JsonProperty("EmailMessage")]
        public string MensagemEmail { get; set; }

        [JsonProperty("EmailMessageUsa")]
        public string MensagemEmailUsa { get; set; }

        [JsonProperty("Settings")]
        public ConfiguracaoLojaIndicacaoPostgreSql Resultado { get; set; }
        #region Métodos

        public void PreencherConfiguracao(ConfiguracaoLojaIndicacaoPostgreSql obj)
        {
            // Throws on null, so Configuracao is overwritten only with a serialized object.
            if (obj == null)
                throw new Exception("Informe as regras que deseja cadastrar.");

            Configuracao = JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Reads the argument's text and sets Resultado on this instance; a null argument leaves
        /// Resultado unchanged. When the text is blank, the argument's Configuracao is first
        /// overwritten with default settings JSON, which has an empty Range list.
        /// </summary>
        public void PreencherResultado(LojaIndicacaoPostgreSql obj)
        {
            if (obj == null)
                return;

            if (string.IsNullOrWhiteSpace(obj.Configuracao))
                obj.Configuracao = JsonConvert.SerializeObject(new ConfiguracaoLojaIndicacaoPostgreSql());

            Resultado = JsonConvert.DeserializeObject<ConfiguracaoLojaIndicacaoPostgreSql>(obj.Configuracao);
        }
        #endregion
    }
}
