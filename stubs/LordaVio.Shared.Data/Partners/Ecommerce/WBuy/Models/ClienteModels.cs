// Stand-in for the client of WBuy's API (no WBuy server here): the customer models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models
{
    public class ClienteModels
    {
        public List<DatumClienteModels> Data { get; set; }
    }

    public class DatumClienteModels
    {
        public string Id { get; set; }

        public string Nome { get; set; }

        public string Fantasia { get; set; }

        public string Email { get; set; }

        /// <summary>CPF.</summary>
        public string Doc1 { get; set; }

        /// <summary>CNPJ.</summary>
        public string Doc2 { get; set; }

        public string Telefone1 { get; set; }

        public string Telefone2 { get; set; }

        /// <summary>"1" when the customer takes the newsletter.</summary>
        public string News { get; set; }

        public string Nascimento { get; set; }

        public List<EnderecoClienteModels> Enderecos { get; set; }
    }

    public class EnderecoClienteModels
    {
        public string Endereco { get; set; }

        public string Endnum { get; set; }

        public string Complemento { get; set; }

        public string Bairro { get; set; }

        public string Cidade { get; set; }

        public string Uf { get; set; }

        public string Cep { get; set; }
    }
}
