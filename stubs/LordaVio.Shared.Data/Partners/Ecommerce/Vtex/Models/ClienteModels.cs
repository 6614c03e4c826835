// Stand-in for the client of VTEX's API (no VTEX server here): the shop's customers (master data CL) and their addresses (AD).
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class DataClienteModels
    {
        public string id { get; set; }

        public string userId { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public string email { get; set; }

        public string document { get; set; }

        public string corporateDocument { get; set; }

        public string corporateName { get; set; }

        /// <summary>"m" or "f".</summary>
        public string gender { get; set; }

        public string phone { get; set; }

        public string homePhone { get; set; }

        public DateTime? birthDate { get; set; }
    }

    public class EnderecoModel
    {
        public string userId { get; set; }

        public string street { get; set; }

        public string number { get; set; }

        public string neighborhood { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string postalCode { get; set; }
    }
}
