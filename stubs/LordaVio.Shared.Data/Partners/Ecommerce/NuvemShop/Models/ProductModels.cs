// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): the shop's products as kept in PartnerStore.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class ProductModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public ProductNameModels Name { get; set; }

        [JsonProperty("canonical_url")]
        public string CanonicalUrl { get; set; }

        [JsonProperty("categories")]
        public List<ProductCategoryModels> Categories { get; set; }

        [JsonProperty("variants")]
        public List<ProductVariantModels> Variants { get; set; }
    }

    public class ProductNameModels
    {
        [JsonProperty("pt")]
        public string Pt { get; set; }
    }

    public class ProductCategoryModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }

    public class ProductVariantModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("promotional_price")]
        public string PromotionalPrice { get; set; }
    }
}
