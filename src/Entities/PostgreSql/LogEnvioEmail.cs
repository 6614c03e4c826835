/*
 * Defines the logenvioemail row for one email sent to a member, plus a shape for per-store email
 * counts. LogEnvioEmail gets its common columns from BasePostgreSql. LogEnvioEmailDashboard has no
 * base class, table attribute or JSON names, so its property names serialize as they stand.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logenvioemail", Schema = "public")]
    public class LogEnvioEmail : BasePostgreSql
    {
        [JsonProperty("MemberId")]
        public string MembroId { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        /// <summary>
        /// The JSON key is StoreId while the property is MembroPaiId, so serialized output and code
        /// name the same value differently.
        /// </summary>
        [JsonProperty("StoreId")]
        public string MembroPaiId { get; set; }

        /// <summary>
        /// The keys Productid and Producturl use this exact casing, which differs from the other
        /// keys.
        /// </summary>
        [JsonProperty("Productid")]
        public string ProdutoId { get; set; }

        [JsonProperty("Producturl")]
        public string ProdutoUrl { get; set; }

        [JsonProperty("QueryUrl")]
        public string QueryUrl { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Promotion")]
        public bool Promocao { get; set; }

        [JsonProperty("Send")]
        public bool Disparo { get; set; }

        [JsonProperty("Open")]
        public bool Aberto { get; set; }

        /// <summary>
        /// Serialized under the Portuguese key TotalRegistros, unlike the English keys used by the
        /// other properties.
        /// </summary>
        [JsonProperty("TotalRegistros")]
        public long TotalRegistros { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }
    }

    /// <summary>
    /// Counters for one store as of UpdateAt. Nothing here checks that the category totals add up
    /// to TotalEmail.
    /// </summary>
    public class LogEnvioEmailDashboard
    {
        public System.DateTime UpdateAt { get; set; }
        public string StoreId { get; set; }

        public long TotalEmail { get; set; }
        public long TotalSend { get; set; }
        public long TotalOpen { get; set; }
        public long TotalCancel { get; set; }
        public long TotalWelcome { get; set; }
        public long TotalBalance { get; set; }
        public long TotalBirthday { get; set; }
        public long TotalIndicator { get; set; }
        public long TotalNps { get; set; }
        public long TotalOthers { get; set; }
    }
}
