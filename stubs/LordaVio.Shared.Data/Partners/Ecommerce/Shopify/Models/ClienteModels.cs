// Stand-in for the client of Shopify's Admin API (no Shopify server here): the customer models.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models
{
    public class ClientesModels
    {
        [JsonProperty("customers")]
        public List<ClienteModels> Customers { get; set; }
    }

    public class ClienteModels
    {
        public string Id { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
