// Stand-in for the client of Tray's API (no Tray server here): the shop's customers as kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class CustomerModels
    {
        public PagingModels Paging { get; set; }

        public List<ObjectCustomerModels> Customers { get; set; }
    }

    public class ObjectCustomerModels
    {
        public DataCustomerModels Customer { get; set; }
    }

    public class CustomerAddModels
    {
        public DataCustomerModels Customer { get; set; }
    }

    public class DataCustomerModels
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Cpf { get; set; }

        public string Cnpj { get; set; }

        /// <summary>"0" male, "1" female (Tray's codes), read as an int by the domain.</summary>
        public string Gender { get; set; }

        /// <summary>yyyy-MM-dd, "0000-00-00" when unknown.</summary>
        public string BirthDate { get; set; }

        /// <summary>"1" when the customer takes the newsletter.</summary>
        public string Newsletter { get; set; }

        public string Cellphone { get; set; }

        public string City { get; set; }

        public string State { get; set; }
    }
}
