// Stand-in for the client of Vindi's API (no Vindi server here): customers, as PartnerStore keeps them (kind "customers").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The customer to add or update (by Id).</summary>
    public class ClienteAddVindiModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string RegistryCode { get; set; }
        public string Notes { get; set; }
        public AddressClienteAddVindiModel Address { get; set; }
        public List<PhoneClienteAddVindiModel> Phones { get; set; }
    }

    public class AddressClienteAddVindiModel
    {
        public string Street { get; set; }
        public string Number { get; set; }
        public string AdditionalDetails { get; set; }
        public string Zipcode { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }

    public class PhoneClienteAddVindiModel
    {
        public long Id { get; set; }
        public string PhoneType { get; set; }
        public string Number { get; set; }
    }

    /// <summary>A customer as kept, with its id and the ids of its phones.</summary>
    public class CustomerClienteVindiModel : ClienteAddVindiModel
    {
    }

    public class ClienteVindiModel
    {
        public List<CustomerClienteVindiModel> Customers { get; set; }
    }

    public class ClienteDetalheVindiModel
    {
        public CustomerClienteVindiModel Customer { get; set; }
    }
}
