// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the customers, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class ClienteService
    {
        private const string Clientes = "customers";
        private const string Enderecos = "addresses";

        public long ListarTotalClientes(string apiKey) => LojaIntegradaApi.Listar<ObjectClienteModels>(apiKey, Clientes).Count;

        public ClienteModels ClienteListarTodos(string apiKey, int limit, int offset)
            => new ClienteModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectClienteModels>(apiKey, Clientes), limit, offset) };

        /// <summary>The customers, most recently modified first.</summary>
        public ClienteModels ClienteListarTodosDataModificacao(string apiKey, int limit, int offset)
        {
            var clientes = LojaIntegradaApi.Listar<ObjectClienteModels>(apiKey, Clientes).OrderByDescending(c => c.DataModificacao);
            return new ClienteModels { Objects = LojaIntegradaApi.Pagina(clientes, limit, offset) };
        }

        public ClienteEnderecoModels ClienteListarTodosEnderecos(string apiKey, int limit, int offset)
            => new ClienteEnderecoModels { Objects = LojaIntegradaApi.Pagina(LojaIntegradaApi.Listar<ObjectClienteEnderecoModels>(apiKey, Enderecos), limit, offset) };

        /// <summary>The customer with the given id.</summary>
        public ClienteDetalheModels ClienteListarPorCliente(string apiKey, string cliente, int limit, int offset)
        {
            var clientes = LojaIntegradaApi.Listar<ObjectClienteModels>(apiKey, Clientes).Where(c => c.Id.ToString() == cliente);
            return new ClienteDetalheModels { Objects = LojaIntegradaApi.Pagina(clientes, limit, offset) };
        }

        public object ClienteAdicionarCliente(string apiKey, ClienteAddModels model)
        {
            return LojaIntegradaApi.Adicionar(apiKey, Clientes, new ObjectClienteModels
            {
                Id = PartnerStore.NextId(),
                Nome = model.nome,
                Email = model.email,
                Sexo = model.sexo,
                Cpf = model.cpf,
                Cnpj = model.cnpj,
                RazaoSocial = model.razao_social,
                DataNascimento = model.data_nascimento,
                DataModificacao = DateTime.Now
            });
        }
    }
}
