// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): the shop's customers as kept in PartnerStore.
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class CustomerModels
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>CPF or CNPJ.</summary>
        [JsonProperty("identification")]
        public string Identification { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("billing_phone")]
        public string BillingPhone { get; set; }

        [JsonProperty("billing_address")]
        public string BillingAddress { get; set; }

        [JsonProperty("billing_number")]
        public string BillingNumber { get; set; }

        [JsonProperty("billing_locality")]
        public string BillingLocality { get; set; }

        [JsonProperty("billing_zipcode")]
        public string BillingZipcode { get; set; }

        [JsonProperty("billing_city")]
        public string BillingCity { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }
    }

    public class CustomerSendModels
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Identification { get; set; }

        public string Phone { get; set; }
    }

    /// <summary>One customer, as Nuvemshop answers a fetch, a creation or an update.</summary>
    public class CustomerUpdateModels
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Identification { get; set; }

        public string Phone { get; set; }
    }
}
