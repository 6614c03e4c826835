// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the customer models.
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models
{
    public class CustomerModels
    {
        public long Id { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        public string Email { get; set; }

        public BillingCustomerModels Billing { get; set; }
    }

    /// <summary>The billing data, with the Brazilian fields (CPF, CNPJ, number, neighborhood...) the shops add.</summary>
    public class BillingCustomerModels
    {
        public string Company { get; set; }

        [JsonProperty("address_1")]
        public string Address1 { get; set; }

        public string Number { get; set; }

        [JsonProperty("address_2")]
        public string Address2 { get; set; }

        public string Neighborhood { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Postcode { get; set; }

        public string Phone { get; set; }

        public string Cellphone { get; set; }

        public string Cpf { get; set; }

        public string Cnpj { get; set; }

        public string Sex { get; set; }

        public string Birthdate { get; set; }
    }
}
