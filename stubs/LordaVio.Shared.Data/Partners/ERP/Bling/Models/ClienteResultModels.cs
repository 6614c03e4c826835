// Stand-in for the client of Bling's API (no Bling server here): a page of the shop's contacts kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Bling.Models
{
    public class ClienteResultModels
    {
        public RetornoClienteResultModels Retorno { get; set; }
    }

    public class RetornoClienteResultModels
    {
        public List<ContatoClienteResultModels> Contatos { get; set; }
    }

    /// <summary>A Bling contact, as PartnerStore keeps it (kind "customers").</summary>
    public class ContatoClienteResultModels
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Fantasia { get; set; }
        public string Tipo { get; set; }
        public string Cnpj { get; set; }
        public string Fone { get; set; }
        public string Email { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string DataNascimento { get; set; }
    }
}
