// Stand-in for the client of Dooca's API (no Dooca server here): the customer models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models
{
    public class CustomerModels
    {
        public List<DatumCustomerModels> Data { get; set; }
    }

    public class DatumCustomerModels
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        /// <summary>CPF or CNPJ.</summary>
        public string Cgc { get; set; }

        /// <summary>yyyy-MM-dd.</summary>
        public string Birthday { get; set; }

        public AddressCustomerModels Address { get; set; }
    }

    public class AddressCustomerModels
    {
        public string Street { get; set; }

        public string Number { get; set; }

        public string District { get; set; }

        public string Zipcode { get; set; }

        public string City { get; set; }

        public string State { get; set; }
    }

    public class CustomerAddModels
    {
        public string name { get; set; }

        public string email { get; set; }

        public string phone { get; set; }

        public string cgc { get; set; }

        public string birthday { get; set; }
    }
}
