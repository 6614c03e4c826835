// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): a customer in the shop's queue.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models
{
    public class CustomerModels : QueueModels
    {
        public EntityCustomerModels Entity { get; set; }
    }

    public class EntityCustomerModels
    {
        public long IdCustomer { get; set; }

        public string Name { get; set; }

        public string CpfCnpj { get; set; }

        public string Email { get; set; }

        /// <summary>1 male, 2 female.</summary>
        public int Gender { get; set; }

        public DateTime? DateBirth { get; set; }

        public PhoneEntityCustomerModels Phone { get; set; }

        public List<AddressEntityCustomerModels> Address { get; set; } = new List<AddressEntityCustomerModels>();
    }

    public class PhoneEntityCustomerModels
    {
        public string Phone1 { get; set; }
    }

    public class AddressEntityCustomerModels
    {
        public string StreetAddress { get; set; }

        public string Number { get; set; }

        public string Neighbourhood { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }
    }
}
