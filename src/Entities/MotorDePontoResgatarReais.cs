/*
 * Holds the fields of a points redemption as a Newtonsoft.Json model, with each property read and
 * written under the English key in its JsonProperty attribute instead of its own name.
 */
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class MotorDePontoResgatarReais
    {
        /// <summary>
        /// Exchanged under the key StoreId, not MembroPaiId.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("AwardPoints")]
        public decimal PontosPremio { get; set; }
        [JsonProperty("AwardName")]
        public string NomePremio { get; set; }
        [JsonProperty("Coupon")]
        public string CodigoCupom { get; set; }
        [JsonProperty("DetailSale")]
        public string DetalheVenda { get; set; }
        /// <summary>
        /// These enum types come from SettingsEnum through the static import, and default
        /// Newtonsoft settings write them as numbers.
        /// </summary>
        [JsonProperty("Partner")]
        public Parceiros Parceiro { get; set; }
        [JsonProperty("ShopForSale")]
        public LocalVenda LocalVenda { get; set; }
        [JsonProperty("CurrencyType")]
        public TipoMoeda TipoMoeda { get; set; }
        [JsonProperty("ShortDescription")]
        public string DescricaoCurta { get; set; }
        [JsonProperty("AccountManager")]
        public string ResponsavelCadastro { get; set; }
    }
}
