// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): the shop's customers.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models
{
    public class ClienteModels
    {
        public List<ResultClienteModels> Result { get; set; }
    }

    public class ResultClienteModels
    {
        public string Id { get; set; }

        public NameResultClienteModels Name { get; set; }

        public List<PhoneResultClienteModels> Phones { get; set; }

        public string Email { get; set; }

        public BirthDateResultClienteModels BirthDate { get; set; }

        public string DocNumber { get; set; }
    }

    public class NameResultClienteModels
    {
        public string GivenName { get; set; }

        public string MiddleName { get; set; }

        public string FamilyName { get; set; }
    }

    public class PhoneResultClienteModels
    {
        public string Number { get; set; }
    }

    public class BirthDateResultClienteModels
    {
        public int? Day { get; set; }

        public int? Month { get; set; }

        public int? Year { get; set; }
    }
}
