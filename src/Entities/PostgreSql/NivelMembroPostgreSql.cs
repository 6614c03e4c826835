/*
 * Stores a member's level for a store in the nivelmembro table. The level configuration is kept as
 * a JSON string in Nivel and exposed as the typed ConfiguracaoNivel. PreencherConfiguracao
 * serializes the typed object into the string before saving, and PreencherResultado parses it back
 * after loading. Nivel is ignored by JSON, so API payloads see only LevelSettings.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("nivelmembro", Schema = "public")]
    public class NivelMembroPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("Message")]
        public string Mensagem { get; set; }
        [JsonProperty("MessageUsa")]
        public string MensagemUsa { get; set; }
        [JsonProperty("Level")]
        [JsonIgnore]
        public string Nivel { get; set; }
        [JsonProperty("LevelSettings")]
        public ConfiguracaoNivelClientePostgreSql ConfiguracaoNivel { get; set; }

        /// <summary>
        /// Throws on null instead of storing an empty configuration, and it only writes the string:
        /// ConfiguracaoNivel on this instance is not updated.
        /// </summary>
        public void PreencherConfiguracao(ConfiguracaoNivelClientePostgreSql obj)
        {
            if (obj == null)
                throw new Exception("Informe as regras que deseja cadastrar.");

            this.Nivel = JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Reads the string from obj, not from this. A blank value is first replaced on obj with
        /// the JSON of a default configuration, so the result is an object with Ordem 0, Pontos 0
        /// and null descriptions, not an exception.
        /// </summary>
        public void PreencherResultado(NivelMembroPostgreSql obj)
        {
            if (obj == null)
                return;

            if (string.IsNullOrWhiteSpace(obj.Nivel))
                obj.Nivel = JsonConvert.SerializeObject(new ConfiguracaoNivelClientePostgreSql());

            this.ConfiguracaoNivel = JsonConvert.DeserializeObject<ConfiguracaoNivelClientePostgreSql>(obj.Nivel);
        }
    }

    public class ConfiguracaoNivelClientePostgreSql
    {
        [JsonProperty("Order")]
        public int Ordem { get; set; }
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("DescriptionUsa")]
        public string DescricaoUsa { get; set; }
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }
    }
}
