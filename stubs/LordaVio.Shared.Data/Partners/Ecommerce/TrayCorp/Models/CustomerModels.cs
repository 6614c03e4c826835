// Stand-in for the client of TrayCorp's API (no TrayCorp server here): a customer (usuário) of the shop as kept in PartnerStore.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models
{
    public class CustomerModels
    {
        public long UsuarioId { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        public string Cpf { get; set; }

        public string Cnpj { get; set; }

        /// <summary>"Fisica" or "Juridica".</summary>
        public string TipoPessoa { get; set; }

        /// <summary>"Masculino", "Feminino" or "Undefined".</summary>
        public string TipoSexo { get; set; }

        public DateTime? DataNascimento { get; set; }

        public string TelefoneResidencial { get; set; }

        public string TelefoneCelular { get; set; }

        public string OrigemContato { get; set; }

        public string Responsavel { get; set; }

        public DateTime DataCriacao { get; set; }
    }
}
