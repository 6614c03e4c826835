// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the customer models.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class ClienteModels
    {
        public List<ObjectClienteModels> Objects { get; set; }
    }

    public class ClienteDetalheModels
    {
        public List<ObjectClienteModels> Objects { get; set; }
    }

    public class ObjectClienteModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }

        public string Sexo { get; set; }

        public string Cpf { get; set; }

        public string Cnpj { get; set; }

        [JsonProperty("razao_social")]
        public string RazaoSocial { get; set; }

        public string Email { get; set; }

        [JsonProperty("data_nascimento")]
        public string DataNascimento { get; set; }

        [JsonProperty("data_modificacao")]
        public DateTime DataModificacao { get; set; }
    }

    public class ClienteAddModels
    {
        public string nome { get; set; }

        public string email { get; set; }

        public string sexo { get; set; }

        public string cpf { get; set; }

        public string cnpj { get; set; }

        public string razao_social { get; set; }

        public string data_nascimento { get; set; }
    }

    public class ClienteEnderecoModels
    {
        public List<ObjectClienteEnderecoModels> Objects { get; set; }
    }

    public class ObjectClienteEnderecoModels
    {
        public long Id { get; set; }

        /// <summary>Resource of the customer, e.g. "/api/v1/cliente/12".</summary>
        public string Cliente { get; set; }
    }
}
