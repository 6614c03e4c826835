// Stand-in for the client of Irroba's API (no Irroba server here): a page of the shop's customers.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models
{
    public class ClientModels
    {
        public List<DatumClientModels> Data { get; set; }
    }

    public class DatumClientModels
    {
        public long CustomerId { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string Email { get; set; }

        public string Telephone { get; set; }

        public string Cellphone { get; set; }

        public string CpfCnpj { get; set; }

        public string Sex { get; set; }

        /// <summary>yyyy-MM-dd</summary>
        public string Birthday { get; set; }
    }
}
