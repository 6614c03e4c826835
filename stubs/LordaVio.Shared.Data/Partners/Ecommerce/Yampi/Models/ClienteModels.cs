// Stand-in for the client of Yampi's API (no Yampi server here): a page of the shop's customers.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models
{
    public class ClienteModels
    {
        public List<ClienteModelsDatum> Data { get; set; }
    }

    public class ClienteModelsDatum
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Cpf { get; set; }

        public ClienteModelsPhone Phone { get; set; }

        public DateTime CreatedAt { get; set; }
    }

    public class ClienteModelsPhone
    {
        public string AreaCode { get; set; }

        public string Number { get; set; }
    }
}
