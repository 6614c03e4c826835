// Stand-in for the client of Vindi's API (no Vindi server here): adds, updates and lists the customers kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class ClienteVindiService
    {
        private readonly string _apiKey;

        public ClienteVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        public void Adicionar(ClienteAddVindiModel model)
        {
            var cliente = new CustomerClienteVindiModel { Id = PartnerStore.NextId() };
            Preencher(cliente, model);
            VindiStore.Adicionar(_apiKey, "customers", cliente);
        }

        public void Atualizar(ClienteAddVindiModel model)
        {
            Preencher(Clientes().First(x => x.Id == model.Id), model);
        }

        public ClienteVindiModel Listar(FiltroClienteVindiModel filtro)
        {
            return new ClienteVindiModel { Customers = VindiStore.Filtrar(Clientes(), filtro, x => x.Id, x => x.Code) };
        }

        public ClienteDetalheVindiModel Obter(FiltroClienteVindiModel filtro)
        {
            return new ClienteDetalheVindiModel { Customer = Clientes().FirstOrDefault(x => x.Id == filtro.Id) };
        }

        private List<CustomerClienteVindiModel> Clientes()
        {
            return VindiStore.Listar<CustomerClienteVindiModel>(_apiKey, "customers");
        }

        /// <summary>The customer takes the model's data; a phone without an id gets one.</summary>
        private static void Preencher(CustomerClienteVindiModel cliente, ClienteAddVindiModel model)
        {
            cliente.Code = model.Code;
            cliente.Email = model.Email;
            cliente.Name = model.Name;
            cliente.RegistryCode = model.RegistryCode;
            cliente.Notes = model.Notes;
            cliente.Address = model.Address;
            cliente.Phones = model.Phones.Select(x => new PhoneClienteAddVindiModel
            {
                Id = x.Id != 0 ? x.Id : PartnerStore.NextId(),
                PhoneType = x.PhoneType,
                Number = x.Number
            }).ToList();
        }
    }
}
