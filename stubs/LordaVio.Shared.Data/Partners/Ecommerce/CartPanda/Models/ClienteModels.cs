// Stand-in for the client of CartPanda's API (no CartPanda server here): a page of the shop's customers.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models
{
    public class ClienteModels
    {
        public List<ClienteDataModels> Customers { get; set; }
    }

    public class ClienteDataModels
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Cpf { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
