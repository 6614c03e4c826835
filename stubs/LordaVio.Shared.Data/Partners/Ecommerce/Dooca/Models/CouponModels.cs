// Stand-in for the client of Dooca's API (no Dooca server here): the coupon and store-settings models.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models
{
    public class CouponModels
    {
        public List<DatumCouponModels> Data { get; set; }
    }

    public class DatumCouponModels
    {
        public long Id { get; set; }

        public List<CodeCouponModels> Codes { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        [JsonProperty("value_type")]
        public string ValueType { get; set; }

        [JsonProperty("is_free_freight")]
        public bool IsFreeFreight { get; set; }

        [JsonProperty("single_use")]
        public bool SingleUse { get; set; }

        [JsonProperty("entitled_product_ids")]
        public List<string> EntitledProductIds { get; set; }
    }

    public class CodeCouponModels
    {
        public string Code { get; set; }
    }

    public class CupomDiscountsAddModes
    {
        public List<string> codes { get; set; }

        public string name { get; set; }

        public bool is_free_freight { get; set; }

        public bool single_use { get; set; }

        public string value { get; set; }

        public string value_type { get; set; }
    }

    public class CupomDiscountsProductAddModes : CupomDiscountsAddModes
    {
        public List<string> entitled_product_ids { get; set; }
    }

    /// <summary>The store's settings, with the HTML appended to every page's body.</summary>
    public class StoreInfoModels
    {
        [JsonProperty("append_to_body")]
        public string AppendToBody { get; set; }
    }
}
