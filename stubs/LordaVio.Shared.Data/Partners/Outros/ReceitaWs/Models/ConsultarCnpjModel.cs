// Stand-in for the models of ReceitaWS's API (no ReceitaWS server here): a company's public registration, looked up by CNPJ.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Models
{
    public class ConsultarCnpjModel
    {
        public ConsultarCnpjModel()
        {
            Billing = new BillingConsultarCnpjModel();
        }

        public string Abertura { get; set; }
        public IEnumerable<AtividadeConsultarCnpjModel> AtividadePrincipal { get; set; }
        public IEnumerable<AtividadeConsultarCnpjModel> AtividadesSecundarias { get; set; }
        public string Bairro { get; set; }
        public BillingConsultarCnpjModel Billing { get; set; }
        public string CapitalSocial { get; set; }
        public string Cep { get; set; }
        public string Cnpj { get; set; }
        public string Complemento { get; set; }
        public string DataSituacao { get; set; }
        public string DataSituacaoEspecial { get; set; }
        public string Efr { get; set; }
        public string Email { get; set; }
        public string Fantasia { get; set; }
        public string Logradouro { get; set; }
        public string MotivoSituacao { get; set; }
        public string Municipio { get; set; }
        public string NaturezaJuridica { get; set; }
        public string Nome { get; set; }
        public string Numero { get; set; }
        public string Porte { get; set; }
        public IEnumerable<QsaConsultarCnpjModel> Qsa { get; set; }
        public string Situacao { get; set; }
        public string SituacaoEspecial { get; set; }
        /// <summary>"OK" for a company found, "ERROR" otherwise.</summary>
        public string Status { get; set; }
        public string Telefone { get; set; }
        public string Tipo { get; set; }
        public string Uf { get; set; }
        public DateTime UltimaAtualizacao { get; set; }
    }

    public class AtividadeConsultarCnpjModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    public class QsaConsultarCnpjModel
    {
        public string Nome { get; set; }
        public string Qual { get; set; }
        public string NomeRepLegal { get; set; }
        public string QualRepLegal { get; set; }
    }

    public class BillingConsultarCnpjModel
    {
        public bool Free { get; set; }
        public bool Database { get; set; }
    }
}
