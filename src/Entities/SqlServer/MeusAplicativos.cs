/*
 * Stores a partner's HTML snippets for a parent member, tagged with a SettingsEnum.App type. The
 * JSON names are Type, Code, CodeExtra and StoreId.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class MeusAplicativos : BaseSqlServer
    {
        /// <summary>
        /// The global:: prefix makes the name resolve from the root namespace, whatever other App
        /// type is in scope.
        /// </summary>
        [JsonProperty("Type")]
        public global::LordaVio.Shared.Packages.Common.Enums.SettingsEnum.App Tipo { get; set; }
        [JsonProperty("Code")]
        public string CodigoHtmlParceiro { get; set; }
        [JsonProperty("CodeExtra")]
        public string CodigoHtmlParceiroExtra { get; set; }
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
    }
}
