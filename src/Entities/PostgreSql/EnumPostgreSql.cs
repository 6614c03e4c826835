/*
 * Holds one enumeration entry, with its C# properties serialized under English JSON names.
 * PreencherTable sets the Table property, which is excluded from JSON, from a language tag.
 */
using Newtonsoft.Json;


namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class EnumPostgreSql : BasePostgreSql
    {
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("Order")]
        public long Ordem { get; set; }
        [JsonProperty("EnumId")]
        public string EnumId { get; set; }
        [JsonProperty("Code")]
        public string Codigo { get; set; }
        [JsonIgnore]
        public string Table { get; set; }

        public void PreencherTable(string linguagem)
        {
            linguagem = linguagem ?? "pt-br";
            // A null language falls back to pt-br. The hyphens are stripped and the text
            // lowercased, so pt-br gives enumptbr and en-US gives enumenus.
            Table = "enum" + linguagem.Replace("-", "").ToLower();
        }


    }
}
