// Stand-in for the client of Tiny's API (no Tiny server here): a page of the account's contacts kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Tiny.Models
{
    public class TinyClienteModels
    {
        public RetornoTinyClienteModels Retorno { get; set; }
    }

    public class RetornoTinyClienteModels
    {
        public List<ContatoDetalheTinyClienteModels> Contatos { get; set; }
    }

    /// <summary>A Tiny contact, as PartnerStore keeps it (kind "customers"); Situacao "A" is an active contact.</summary>
    public class ContatoDetalheTinyClienteModels
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string CpfCnpj { get; set; }
        public string Sexo { get; set; }
        public string DataNascimento { get; set; }
        public string Celular { get; set; }
        public string Email { get; set; }
        public string Situacao { get; set; }
    }
}
