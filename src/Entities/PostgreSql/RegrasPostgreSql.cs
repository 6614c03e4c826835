/*
 * Holds a store's loyalty rules for one app in the regras table. The rules are persisted as a JSON
 * string in Configuracao and exposed as Regras. PreencherConfiguracao serializes the rules before
 * saving. PreencherResultado parses them after loading and then clears the raw string, so payloads
 * carry only the typed rules.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("regras", Schema = "public")]
    public class RegrasPostgreSql : BasePostgreSql
    {
        public RegrasPostgreSql()
        {
            // Regras is never null on a new instance, so code can read it before any load.
            this.Regras = new RegrasFidelidadePostgreSql();
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("App")]
        public SettingsEnum.App App { get; set; }
        [JsonProperty("Configuration")]
        public string Configuracao { get; set; }
        [JsonProperty("Rules")]
        public RegrasFidelidadePostgreSql Regras { get; set; }

        public void PreencherConfiguracao(RegrasFidelidadePostgreSql obj)
        {
            if (obj == null)
                throw new Exception("Informe as regras que deseja cadastrar.");

            this.Configuracao = JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// A blank string is first replaced on obj with the JSON of default rules. If the text is
        /// the literal null, DeserializeObject returns null, and the fallback supplies rules with
        /// an empty Config. Configuracao on this is then cleared, so PreencherConfiguracao must run
        /// again before this instance is saved.
        /// </summary>
        public void PreencherResultado(RegrasPostgreSql obj)
        {
            if (obj == null)
                return;

            if (string.IsNullOrWhiteSpace(obj.Configuracao))
                obj.Configuracao = JsonConvert.SerializeObject(new RegrasFidelidadePostgreSql());

            this.Regras = JsonConvert.DeserializeObject<RegrasFidelidadePostgreSql>(obj.Configuracao);    
            this.Regras ??= new RegrasFidelidadePostgreSql { Config = new RegrasConfigFidelidadePostgreSql() };
            this.Configuracao = null;
        }
    }
}
