/*
 * Holds a store's settings for one app integration: the app kind from SettingsEnum.App and the
 * partner HTML snippets, serialized as Code and CodeExtra.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class MeusAplicativosPostgreSql : BasePostgreSql
    {
        [JsonProperty("Type")]
        public SettingsEnum.App Tipo { get; set; }

        [JsonProperty("Code")]
        public string CodigoHtmlParceiro { get; set; }

        [JsonProperty("CodeExtra")]
        public string CodigoHtmlParceiroExtra { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
    }
}
