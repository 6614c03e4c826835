// Stand-in for the models of Nibo's API (no Nibo server here): the account's customers (stakeholders).
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Models
{
    public class ClienteAddModels
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public CompanyInformationClienteAddModels CompanyInformation { get; set; }
        public AddressClienteAddModels Address { get; set; }
        public CommunicationClienteAddModels Communication { get; set; }
        public DocumentClienteAddModels Document { get; set; }
    }

    public class CompanyInformationClienteAddModels
    {
        public string CompanyName { get; set; }
    }

    public class AddressClienteAddModels
    {
        public string Country { get; set; }
        public string District { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public long Number { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
    }

    public class CommunicationClienteAddModels
    {
        public string CellPhone { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ContactName { get; set; }
        public string WebSite { get; set; }
    }

    public class DocumentClienteAddModels
    {
        public string Number { get; set; }
        /// <summary>"Cpf" or "Cnpj"; null when the number is neither.</summary>
        public string Type { get; set; }
    }

    public class ItemClienteModels
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DocumentClienteAddModels Document { get; set; }
        public string Error { get; set; }
        public string ErrorDescription { get; set; }
    }

    public class ClienteModels
    {
        public List<ItemClienteModels> Items { get; set; }
    }
}
