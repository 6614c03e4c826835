/*
 * PostgreSQL entities for e-mail. TemplateEmailPostgreSql maps public.templateemail and holds a
 * template per store and type. Each text field comes as a pair: a default version and a "Usa"
 * version of HTML, content, title and NPS content. TotalDisparoEmail carries a long total per
 * store and type.
 */
namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    using Newtonsoft.Json;
    using System.ComponentModel.DataAnnotations.Schema;

    using LordaVio.Shared.Packages.Common.Enums;
    using System;

    [Table("templateemail", Schema = "public")]
    public class TemplateEmailPostgreSql : BasePostgreSql
    {
        [JsonProperty("Html")]
        public string Html { get; set; }

        [JsonProperty("HtmlUsa")]
        public string HtmlUsa { get; set; }

        [JsonProperty("Content")]
        public string Conteudo { get; set; }

        [JsonProperty("ContentUsa")]
        public string ConteudoUsa { get; set; }

        /// <summary>
        /// Enum property, which Json.NET writes as its numeric value unless a string enum converter
        /// is configured.
        /// </summary>
        [JsonProperty("Type")]
        public SettingsEnum.TipoEmail Tipo { get; set; }

        [JsonProperty("Title")]
        public string Titulo { get; set; }

        [JsonProperty("TitleUsa")]
        public string TituloUsa { get; set; }

        /// <summary>
        /// The JSON key is StoreId while the property keeps the MembroPaiId name.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Nps")]
        public bool Nps { get; set; }

        [JsonProperty("SendCompleteTemplate")]
        public bool EnviarTemplateCompleto { get; set; }

        [JsonProperty("NpsContent")]
        public string ConteudoNps { get; set; }

        [JsonProperty("NpsContentUsa")]
        public string ConteudoNpsUsa { get; set; }

        [JsonProperty("BodyUsa")]
        public string BodyUsa { get; set; }
    }

    /// <summary>
    /// Tipo here is a plain int rather than the TipoEmail enum used by the template.
    /// </summary>
    public class TotalDisparoEmail : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        /// <summary>
        /// A long, so totals beyond the int range fit.
        /// </summary>
        [JsonProperty("Total")]
        public long Total { get; set; }

        [JsonProperty("Type")]
        public int Tipo { get; set; }
    }
}
