// Stand-in for the client of BWCenter's API (no BWCenter server here): a customer of the shop.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models
{
    public class RegistroClienteBWCenterModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }

        public string NomeFantasia { get; set; }

        public string CpfCnpj { get; set; }

        public DateTime? Nascimento { get; set; }

        public string Email { get; set; }

        public string Celular { get; set; }

        public string Whatsapp { get; set; }

        public List<EnderecoClienteBWCenterModels> Enderecos { get; set; } = new List<EnderecoClienteBWCenterModels>();
    }

    public class EnderecoClienteBWCenterModels
    {
        public string Endereco { get; set; }

        public string Numero { get; set; }

        public string Complemento { get; set; }

        public string Bairro { get; set; }

        public string Cep { get; set; }

        public CidadeEnderecoBWCenterModels Cidade { get; set; }
    }

    public class CidadeEnderecoBWCenterModels
    {
        public string Descricao { get; set; }

        public string SiglaEstado { get; set; }
    }
}
