// Stand-in for the client of Iugu's API (no Iugu server here): customers, as PartnerStore keeps them (kind "customers").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Models
{
    /// <summary>The customer to add, or to update (by id).</summary>
    public class ClienteAdicionarModels
    {
        public string id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string cpf_cnpj { get; set; }
        public string cc_emails { get; set; }
        public string phone_prefix { get; set; }
        public string phone { get; set; }
        public string street { get; set; }
        public string number { get; set; }
        public string complement { get; set; }
        public string city { get; set; }
        public string district { get; set; }
        public string state { get; set; }
        public string zip_code { get; set; }
        public List<VariavelClienteAdicionarModels> custom_variables { get; set; }
    }

    public class VariavelClienteAdicionarModels
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>A customer as kept; Errors is set (and nothing kept) when Iugu refuses the request.</summary>
    public class ItemClienteModels
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string CpfCnpj { get; set; }
        public string CcEmails { get; set; }
        public string PhonePrefix { get; set; }
        public string Phone { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Complement { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public List<VariavelClienteAdicionarModels> CustomVariables { get; set; }
        public string DefaultPaymentMethodId { get; set; }
        public string Errors { get; set; }
    }

    /// <summary>A page of customers and how many there are in all.</summary>
    public class ClienteModels
    {
        public List<ItemClienteModels> Items { get; set; }
        public int TotalItems { get; set; }
    }
}
