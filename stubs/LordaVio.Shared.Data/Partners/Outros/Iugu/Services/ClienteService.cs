// Stand-in for the client of Iugu's API (no Iugu server here): adds, updates and lists the customers kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    public class ClienteService
    {
        private readonly string _apiKey;

        public ClienteService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>100 customers from the start, and how many there are.</summary>
        public ClienteModels Listar(int start)
        {
            var clientes = Clientes();
            return new ClienteModels { Items = clientes.Skip(start).Take(IuguStore.Limite).ToList(), TotalItems = clientes.Count };
        }

        public ItemClienteModels Adicionar(ClienteAdicionarModels model)
        {
            var cliente = new ItemClienteModels { Id = IuguStore.NovoId() };
            Preencher(cliente, model);
            return IuguStore.Adicionar(_apiKey, "customers", cliente);
        }

        /// <summary>The customer with the model's id takes the model's data; an unknown id answers "Not Found" in Errors.</summary>
        public ItemClienteModels Atualizar(ClienteAdicionarModels model)
        {
            var cliente = Clientes().FirstOrDefault(x => x.Id == model.id);
            if (cliente == null)
            {
                return new ItemClienteModels { Errors = "Not Found" };
            }

            Preencher(cliente, model);
            return cliente;
        }

        private List<ItemClienteModels> Clientes()
        {
            return IuguStore.Listar<ItemClienteModels>(_apiKey, "customers");
        }

        private static void Preencher(ItemClienteModels cliente, ClienteAdicionarModels model)
        {
            cliente.Name = model.name;
            cliente.Email = model.email;
            cliente.CpfCnpj = model.cpf_cnpj;
            cliente.CcEmails = model.cc_emails;
            cliente.PhonePrefix = model.phone_prefix;
            cliente.Phone = model.phone;
            cliente.Street = model.street;
            cliente.Number = model.number;
            cliente.Complement = model.complement;
            cliente.District = model.district;
            cliente.City = model.city;
            cliente.State = model.state;
            cliente.ZipCode = model.zip_code;
            cliente.CustomVariables = model.custom_variables;
        }
    }
}
